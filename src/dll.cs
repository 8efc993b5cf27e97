/// <summary>
/// Descriptor of rotor blades.
/// </summary>
internal sealed class dll : RotorItemBase
{
	public dll(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
