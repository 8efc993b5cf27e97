/// <summary>
/// The state of a garage slot that is uploaded after its thumbnail: the slot, its index and the
/// count that the slot update answered with.
/// </summary>
internal sealed class PlayerStateData
{
	public readonly UniqueSlotIdentifier Identifier;
	public readonly uint State;
	public readonly uint Mode;

	public PlayerStateData(UniqueSlotIdentifier identifier, uint state, uint mode)
	{
		Identifier = identifier;
		State = state;
		Mode = mode;
	}
}
