/// <summary>
/// Descriptor of propellers.
/// </summary>
internal sealed class cht : RotorItemBase
{
	public cht(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
