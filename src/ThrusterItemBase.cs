/// <summary>
/// Descriptor of thrusters: the entity wiring of a vehicle tells them apart by this type.
/// </summary>
internal abstract class ThrusterItemBase : MovementItemDescriptor
{
	protected ThrusterItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
