/// <summary>
/// Descriptor of skis, which steer the front of a vehicle.
/// </summary>
internal sealed class eej : DummyFrontCustomBase
{
	public eej(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
