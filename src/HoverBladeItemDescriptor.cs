/// <summary>
/// Descriptor of hover blades.
/// </summary>
internal sealed class HoverBladeItemDescriptor : TrackPieceItemBase
{
	public HoverBladeItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
