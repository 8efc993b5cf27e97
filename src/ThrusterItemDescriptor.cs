/// <summary>
/// Descriptor of thrusters.
/// </summary>
internal sealed class ThrusterItemDescriptor : ThrusterItemBase
{
	public ThrusterItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
