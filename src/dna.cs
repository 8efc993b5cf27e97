/// <summary>
/// Descriptor of wings and rudders, which share one descriptor type.
/// </summary>
internal sealed class dna : ConditionalMovementDescriptor
{
	public dna(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
