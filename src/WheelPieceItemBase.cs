/// <summary>
/// Descriptor of wheels: the entity wiring of a vehicle tells them apart by this type.
/// </summary>
internal abstract class WheelPieceItemBase : MovementItemDescriptor
{
	protected WheelPieceItemBase(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
