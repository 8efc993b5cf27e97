/// <summary>
/// Wraps one string key in a public, mutable field.
/// </summary>
internal sealed class ResourceKey {
    public string Key;

    public ResourceKey(string a) {
        this.Key = a;
    }
}
