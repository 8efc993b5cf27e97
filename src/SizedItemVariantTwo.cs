/// <summary>
/// Sealed descriptor adding no members and passing category and size straight to
/// NonActivableItemDescriptor.
/// </summary>
internal sealed class SizedItemVariantTwo : NonActivableItemDescriptor
{
	public SizedItemVariantTwo(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
