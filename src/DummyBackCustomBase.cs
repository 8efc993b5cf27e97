/// <summary>
/// Descriptor of the movement parts that count as a vehicle's back in its entity wiring: they
/// get the steering, track and audio nodes.
/// </summary>
internal abstract class DummyBackCustomBase : MovementItemDescriptor
{
	protected DummyBackCustomBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
