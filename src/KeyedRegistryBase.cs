/*
 * Keeps player records in a dictionary keyed by string with case ignored, and lets subclasses
 * replace the whole set through LoadEntries. Lookups by key throw when the key is missing, adding
 * the key to the message.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;

abstract class KeyedRegistryBase
{
    /// <summary>
    /// Ordinal case-insensitive comparison makes keys that differ only in case map to a single
    /// entry.
    /// </summary>
    protected Dictionary<string, PlayerRecord> Registry =
        new Dictionary<string, PlayerRecord>(StringComparer.OrdinalIgnoreCase);

    public ICollection<PlayerRecord> GetAllValues()
    {
        Utility.Console.Log(StringLookup.Lookup(1458742906));
        // Returns the live value collection of the current dictionary; it follows later changes to
        // that dictionary but not a dictionary swapped in by LoadEntries.
        return Registry.Values;
    }

    public Dictionary<string, PlayerRecord> GetRegistry()
    {
        return Registry;
    }

    public List<PlayerRecord> ToList()
    {
        // Copies the values, so the list stays the same when the registry later changes.
        return new List<PlayerRecord>(Registry.Values);
    }

    public uint GetIdOf(string key)
    {
        return (uint)GetOrThrow(key).Amount;
    }

    public int GetIndexOf(string key)
    {
        return GetOrThrow(key).GetState();
    }

    protected virtual void LoadEntries(ReadOnlyDictionary<string, PlayerRecord> entries)
    {
        // The new dictionary keeps the case-insensitive comparer, so lookups still ignore case
        // after loading.
        Registry = new Dictionary<string, PlayerRecord>(entries, StringComparer.OrdinalIgnoreCase);
    }

    protected PlayerRecord GetOrThrow(string key)
    {
        PlayerRecord record;
        if (Registry.TryGetValue(key, out record))
        {
            return record;
        }

        throw new Exception(StringLookup.Lookup(1458742869) + key);
    }
}
