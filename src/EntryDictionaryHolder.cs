/*
 * Wraps a string-keyed dictionary of player records; the reference is stored, not copied.
 */
using System.Collections.Generic;

internal sealed class EntryDictionaryHolder
{
    public Dictionary<string, PlayerRecord> EntriesByKey;

    public EntryDictionaryHolder(Dictionary<string, PlayerRecord> entriesByKey)
    {
        EntriesByKey = entriesByKey;
    }
}
