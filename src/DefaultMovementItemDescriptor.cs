/// <summary>
/// Descriptor of the movement items with no descriptor of their own kind.
/// </summary>
internal sealed class DefaultMovementItemDescriptor : MovementItemDescriptor
{
	public DefaultMovementItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
