/// <summary>
/// Descriptor of wheels.
/// </summary>
internal sealed class dyn : DummyFrontCustomBase
{
	public dyn(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
