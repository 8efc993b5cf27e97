/// <summary>
/// Descriptor of tank tracks: the entity wiring of a vehicle tells them apart by this type.
/// </summary>
internal abstract class TrackPieceItemBase : MovementItemDescriptor
{
	protected TrackPieceItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
