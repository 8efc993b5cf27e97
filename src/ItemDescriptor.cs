/// <summary>
/// An item that a cube gives its machine: its category and size. Two descriptors of the same
/// category and size are the same item.
/// </summary>
public abstract class ItemDescriptor
{
    public ItemCategory itemCategory;
    public ItemSize itemSize;

    protected ItemDescriptor(ItemCategory category, ItemSize size)
    {
        this.itemCategory = category;
        this.itemSize = size;
    }

    public abstract bool isActivable { get; }

    public override bool Equals(object obj)
    {
        ItemDescriptor other = obj as ItemDescriptor;
        return other != null && other.itemCategory == this.itemCategory && other.itemSize == this.itemSize;
    }

    public override int GetHashCode()
    {
        return ItemKeys.ToItemKey(this.itemCategory, this.itemSize);
    }

    public override string ToString()
    {
        return this.itemCategory + " " + this.itemSize;
    }
}
