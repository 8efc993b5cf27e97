/// <summary>
/// Descriptor of wheels.
/// </summary>
internal sealed class WheelItemDescriptor : DummyFrontCustomBase
{
	public WheelItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
