/// <summary>
/// Descriptor of the chaingun, the one weapon built as a shared weapon entity.
/// </summary>
internal sealed class ChaingunItemDescriptor : SharedWeaponDescriptor
{
	public ChaingunItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
