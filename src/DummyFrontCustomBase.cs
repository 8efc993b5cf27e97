/// <summary>
/// Descriptor of the movement parts that count as a vehicle's front in its entity wiring: they
/// share the vehicle's motion state and steering.
/// </summary>
internal abstract class DummyFrontCustomBase : MovementItemDescriptor
{
	protected DummyFrontCustomBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
