/// <summary>
/// Passes category and size to the base and always reports itself activable.
/// </summary>
class DefaultItemDescriptor : ItemDescriptor
{
    public DefaultItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
    {
    }

    public override bool isActivable
    {
        get => true;
    }
}
