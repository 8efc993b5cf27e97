/// <summary>
/// Descriptor of hover blades: the entity wiring gives their vehicle the hover machine's node
/// (MachineNode6), and each blade is built into its machine's group (GroupedMovementDescriptor).
/// </summary>
internal abstract class TrackPieceItemBase : GroupedMovementDescriptor
{
	protected TrackPieceItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
