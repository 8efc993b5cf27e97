/// <summary>
/// Sealed descriptor that only forwards its category and size to the NonActivableItemDescriptor
/// constructor.
/// </summary>
internal sealed class SizedItemVariantOne : NonActivableItemDescriptor
{
	public SizedItemVariantOne(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
