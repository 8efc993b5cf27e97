/// <summary>
/// Descriptor of rotor blades.
/// </summary>
internal sealed class dll : WheelPieceItemBase
{
	public dll(ItemCategory category, ItemSize size) : base(category, size)
	{
	}
}
