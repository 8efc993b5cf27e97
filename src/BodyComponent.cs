/// <summary>
/// The body part of the entity that ComponentNode4 groups; its implementor is filled in by type.
/// </summary>
internal interface BodyComponent
{
}
