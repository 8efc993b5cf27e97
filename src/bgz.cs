/// <summary>
/// Descriptor of hover blades.
/// </summary>
internal sealed class bgz : TrackPieceItemBase
{
	public bgz(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
