/// <summary>
/// Readonly record of one session slot: its index, the total slot count, and whether it is locked.
/// </summary>
internal sealed class SessionSlotInfo
{
	public SessionSlotInfo(bool isLocked, int slotIndex, int slotCount)
	{
		this.slotIndex = slotIndex;
		this.isLocked = isLocked;
		this.slotCount = slotCount;
	}

	public readonly bool isLocked;
	public readonly int slotIndex;
	public readonly int slotCount;
}
