/// <summary>
/// Descriptor of skis, which steer the front of a vehicle.
/// </summary>
internal sealed class SkiItemDescriptor : DummyFrontCustomBase
{
	public SkiItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
