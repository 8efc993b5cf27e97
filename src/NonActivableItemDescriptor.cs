/// <summary>
/// Describes an item that is never activable, passing category and size to the base descriptor.
/// </summary>
internal class NonActivableItemDescriptor : ItemDescriptor {
    public NonActivableItemDescriptor(ItemCategory cat, ItemSize size) : base(cat, size) {
    }
    public override bool isActivable {
        get {
            return false;
        }
    }
}
