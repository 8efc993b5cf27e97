/// <summary>
/// Descriptor of propellers, which a machine's entity wires as rotors.
/// </summary>
internal abstract class RotorItemBase : MovementItemDescriptor
{
	protected RotorItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
