/*
 * Lazily creates one shared instance whose key map comes from PairLookup. Localise resolves a key
 * in two steps: the key to an intermediate string, then that string through StringTable.
 */
using System.Collections.Generic;

internal sealed class LocalisedStrings
{
    private static LocalisedStrings instance;
    private Dictionary<string, string> strings;

    public LocalisedStrings()
    {
        return;
    }

    public static LocalisedStrings GetInstance()
    {
        if (LocalisedStrings.instance == null)
        {
            LocalisedStrings.CreateInstance();
        }
        return LocalisedStrings.instance;
    }

    /// <summary>
    /// TryGetValue sets str to null when the key is missing, so an unknown key returns null without
    /// reaching StringTable.
    /// </summary>
    public string Localise(string key)
    {
        string str = string.Empty;
        this.strings.TryGetValue(key, out str);
        if (str == null)
        {
            return str;
        }
        return StringTable.Instance.GetString(str);
    }

    private static void CreateInstance()
    {
        LocalisedStrings.instance = new LocalisedStrings();
        LocalisedStrings.instance.strings = PairLookup.GetPairs();
        return;
    }
}
