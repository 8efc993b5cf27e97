/*
 * Maps int keys to int values. AddEntry inserts a pair, and Dictionary.Add throws on a duplicate
 * key. Increment and GetCount throw for any key never added.
 */
using System.Collections.Generic;

internal sealed class IntCounterMap
{
    private Dictionary<int, int> counts = new Dictionary<int, int>();

    public void AddEntry(int playerId, int entityId)
    {
        this.counts.Add(playerId, entityId);
    }

    public void RemoveEntry(int playerId)
    {
        this.counts.Remove(playerId);
    }

    public void Increment(int entityId)
    {
        this.counts[entityId]++;
    }

    public int GetCount(int entityId)
    {
        return this.counts[entityId];
    }
}
