/// <summary>
/// Pairs a unique slot identifier with a generation number.
/// </summary>
sealed class SlotReference
{
    public UniqueSlotIdentifier Slot;
    public uint                 Generation;
}
