/// <summary>
/// Descriptor of the movement items with no descriptor of their own kind.
/// </summary>
internal sealed class awz : MovementItemDescriptor
{
	public awz(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
