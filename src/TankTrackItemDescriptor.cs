/// <summary>
/// Descriptor of tank tracks.
/// </summary>
internal sealed class TankTrackItemDescriptor : DummyBackCustomBase
{
	public TankTrackItemDescriptor(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
