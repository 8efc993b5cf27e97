/// <summary>
/// Descriptor of thrusters.
/// </summary>
internal sealed class dmr : ThrusterItemBase
{
	public dmr(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
