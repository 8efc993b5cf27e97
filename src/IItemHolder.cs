/// <summary>
/// A read-only ItemDescriptor, marked with Svelto's SkipDoubleImplementorCheck attribute.
/// </summary>
[Svelto.ECS.SkipDoubleImplementorCheck]
interface IItemHolder
{
    ItemDescriptor itemDescriptor { get; }
}
