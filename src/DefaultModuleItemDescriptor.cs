/// <summary>
/// Descriptor of module items.
/// </summary>
internal sealed class DefaultModuleItemDescriptor : ModuleItemDescriptor
{
	public DefaultModuleItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
