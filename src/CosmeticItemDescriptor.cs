/// <summary>
/// Descriptor of cosmetic items.
/// </summary>
internal sealed class CosmeticItemDescriptor : GenericItemDescriptor
{
	public CosmeticItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
