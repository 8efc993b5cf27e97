/*
 * Holds a pending request's target items, selected slot ID and ordered IDs.
 */
using Svelto.DataStructures;

internal sealed class PendingRequestData
{
    public FasterList<ItemData2> targets;
    public uint selectedSlotId;
    public FasterList<int> orderedIds;

    public PendingRequestData()
    {
    }
}
