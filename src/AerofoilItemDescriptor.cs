/// <summary>
/// Descriptor of wings and rudders, which share one descriptor type.
/// </summary>
internal sealed class AerofoilItemDescriptor : ConditionalMovementDescriptor
{
	public AerofoilItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
