/// <summary>
/// Base of the descriptors of thrusters.
/// </summary>
internal abstract class ThrusterItemBase : MovementItemDescriptor
{
	protected ThrusterItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
