/// <summary>
/// Descriptor of the items built from their own entity descriptor holder, with no movement of their own.
/// </summary>
internal abstract class GenericItemDescriptor : NonActivableItemDescriptor
{
	protected GenericItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
