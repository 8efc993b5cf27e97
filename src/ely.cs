/// <summary>
/// Descriptor of cosmetic items.
/// </summary>
internal sealed class ely : GenericItemDescriptor
{
	public ely(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
