/// <summary>
/// Descriptor of movement items whose parts act as one group, such as hover blades, each built into its machine's group.
/// </summary>
internal abstract class GroupedMovementDescriptor : MovementItemDescriptor
{
	protected GroupedMovementDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
