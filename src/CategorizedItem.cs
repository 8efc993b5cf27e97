/// <summary>
/// Sealed descriptor whose only constructor passes category and size unchanged to
/// NonActivableItemDescriptor.
/// </summary>
internal sealed class CategorizedItem : NonActivableItemDescriptor {
    /// <inheritdoc />
    public CategorizedItem(ItemCategory category, ItemSize size) : base(category, size) { }
}
