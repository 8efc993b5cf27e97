/// <summary>
/// Pairs a slot index with an unsigned item ID in two public fields.
/// </summary>
internal sealed class SlotItem
{
	public int slot;
	public uint itemId;

	public SlotItem(int slotIndex, uint id)
	{
		slot = slotIndex;
		itemId = id;
	}
}
