/// <summary>
/// Base of the descriptors of tank tracks.
/// </summary>
internal abstract class TrackPieceItemBase : MovementItemDescriptor
{
	protected TrackPieceItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
