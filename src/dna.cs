/// <summary>
/// Descriptor of wings and rudders, which share one descriptor type.
/// </summary>
internal sealed class dna : GroupedMovementDescriptor
{
	public dna(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
