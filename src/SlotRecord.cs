/// <summary>
/// Plain mutable record holding an id, name, slot identifier and count.
/// </summary>
internal sealed class SlotRecord
{
    public uint id;
    public string name;
    public UniqueSlotIdentifier slot;
    public int count;
}
