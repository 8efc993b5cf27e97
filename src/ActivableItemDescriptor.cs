/// <summary>
/// Item descriptor whose isActivable is always true, passing category and size unchanged to its
/// base.
/// </summary>
internal sealed class ActivableItemDescriptor : ItemDescriptor
{
    public ActivableItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
    {
    }
    public override bool isActivable
    {
        get
        {
            return true;
        }
    }
}
