/// <summary>
/// Descriptor of module items.
/// </summary>
internal sealed class afz : ModuleItemDescriptor
{
	public afz(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
