/// <summary>
/// Immutable key, category and enabled flag, set once through readonly fields in the constructor.
/// </summary>
internal sealed class LookupEntry {
    public readonly string Key;

    public readonly string Category;

    public readonly bool IsEnabled;

    public LookupEntry(string key, string category, bool isEnabled) {
        Key = key;
        Category = category;
        IsEnabled = isEnabled;
    }
}
