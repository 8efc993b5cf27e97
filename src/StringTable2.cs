/*
 * Keeps id-to-string pairs in two dictionaries. SetString writes both, while RemoveString drops
 * the id only from the current one, so GetOriginalString still returns a removed string.
 */
using System;
using System.Collections.Generic;

internal sealed class StringTable2
{
    private Dictionary<int, string> strings = new Dictionary<int, string>();
    private Dictionary<int, string> originalStrings = new Dictionary<int, string>();

    public bool ContainsValue(string value)
    {
        // Linear scan over the current strings using ordinal, case-insensitive comparison.
        foreach (KeyValuePair<int, string> current in this.strings)
        {
            if (current.Value.Equals(value, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
        }
        return false;
    }

    public void SetString(int id, string value)
    {
        this.strings[id] = value;
        this.originalStrings[id] = value;
    }

    public void RemoveString(int id)
    {
        this.strings.Remove(id);
    }

    public bool TryGetString(int id, out string value)
    {
        return this.strings.TryGetValue(id, out value);
    }

    public string GetString(int id)
    {
        // Throws KeyNotFoundException for an unknown id; TryGetString is the form that does not
        // throw.
        return this.strings[id];
    }

    public ICollection<string> GetAllStrings()
    {
        return this.strings.Values;
    }

    public string GetOriginalString(int id)
    {
        return this.originalStrings[id];
    }
}
