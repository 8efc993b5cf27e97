/// <summary>
/// Descriptor of propellers.
/// </summary>
internal sealed class PropellerItemDescriptor : RotorItemBase
{
	public PropellerItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
