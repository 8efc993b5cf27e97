// Stand-in for NGUI's Localization: the current language's strings by key, as the game sets them, and the notice that the language changed.
using System.Collections.Generic;

public static class Localization
{
    public delegate void OnLocalizeNotification();

    public static OnLocalizeNotification onLocalize;

    public static OnLocalizeNotification localizeCallback;

    static readonly Dictionary<string, string> strings = new Dictionary<string, string>();
    static string current = "English";

    public static string language
    {
        get { return current; }
        set
        {
            if (current == value)
                return;
            current = value;
            strings.Clear();
            if (onLocalize != null)
                onLocalize();
            if (localizeCallback != null)
                localizeCallback();
        }
    }

    public static void Set(string key, string value)
    {
        strings[key] = value;
    }

    // A key with no string gives the key itself.
    public static string Get(string key)
    {
        string value;
        return key != null && strings.TryGetValue(key, out value) ? value : key;
    }

    public static string Get(string key, bool warnIfMissing)
    {
        if (warnIfMissing && key != null && !strings.ContainsKey(key))
            UnityEngine.Debug.LogWarning("Localization key not found: '" + key + "' for language " + current);
        return Get(key);
    }
}
