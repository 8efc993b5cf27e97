/// <summary>
/// Descriptor of rotor blades: the entity wiring gives their vehicle the rotor machine's nodes
/// (MachineNode2, which the hover vehicle engine flies, and the rotor engine's input node).
/// </summary>
internal abstract class WheelPieceItemBase : MovementItemDescriptor
{
	protected WheelPieceItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
