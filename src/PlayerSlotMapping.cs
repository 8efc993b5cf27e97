/// <summary>
/// Pairs one item payload with a dictionary from uint keys to uint values. Both are stored by
/// reference exactly as passed and stay public fields, so any holder of the instance can replace or
/// change them.
/// </summary>
internal sealed class PlayerSlotMapping
{
    public PlayerSlotMapping(global::ItemPayload itemPayload, System.Collections.Generic.Dictionary<uint, uint> slotMap)
    {
        item = itemPayload;
        slots = slotMap;
    }

    public global::ItemPayload item;

    public global::System.Collections.Generic.Dictionary<uint, uint> slots;
}
