/*
 * Value type grouping a SlotCache owner, an index and a list of uint ids; copies of the struct
 * share that same list.
 */
using System.Collections.Generic;

internal struct SpawnRequest
{
    internal int Index;
    internal SlotCache Owner;
    internal List<uint> Ids;

    public SpawnRequest(SlotCache owner, int index, List<uint> ids)
    {
        this.Index = index;
        this.Owner = owner;
        this.Ids = ids;
    }
}
