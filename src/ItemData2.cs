/*
 * Mutable record of one item's data, from id, name and cost to its categories, level range and
 * per-key bonuses.
 */
using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class ItemData2
{
    public uint Id;
    public string Name;
    public uint Count;
    public bool IsOwned;
    public uint Level;
    public FasterList<ItemCategory> Categories;
    public uint MinLevel;
    public uint MaxLevel;
    public UniqueSlotIdentifier SlotId;
    public uint Cost;
    public Dictionary<uint, uint> Bonuses;
    public bool IsEnabled;
    public bool IsVisible;
    public bool Modified;
    public int Priority;
    public ControlSettings Controls = default(ControlSettings);

    /// <summary>
    /// Both constructors create a fresh slot identifier; Categories and Bonuses stay null until
    /// assigned.
    /// </summary>
    public ItemData2()
    {
        SlotId = new UniqueSlotIdentifier();
    }

    public ItemData2(uint id)
    {
        Id = id;
        SlotId = new UniqueSlotIdentifier();
    }
}
