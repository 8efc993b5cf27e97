/// <summary>
/// Descriptor of movement items whose parts act as one group, such as wings and rudders, built as one grouped entity.
/// </summary>
internal abstract class GroupedMovementDescriptor : MovementItemDescriptor
{
	protected GroupedMovementDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
