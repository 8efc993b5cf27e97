/// <summary>
/// Descriptor of wheels.
/// </summary>
internal sealed class dyn : WheelPieceItemBase
{
	public dyn(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
