/// <summary>
/// The slot that a slot timestamp request asks about.
/// </summary>
internal sealed class SlotRequest
{
	public UniqueSlotIdentifier uniqueSlotIdentifier;
}
