/// <summary>
/// Base of the descriptors of wheels.
/// </summary>
internal abstract class WheelPieceItemBase : MovementItemDescriptor
{
	protected WheelPieceItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
