/// <summary>
/// Descriptor of tank tracks.
/// </summary>
internal sealed class blp : TrackPieceItemBase
{
	public blp(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
