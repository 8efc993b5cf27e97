/// <summary>
/// Value type wrapping one readonly string key; default instances hold null.
/// </summary>
internal struct NamedKey
{
    public readonly string Key;

    public NamedKey(string key)
    {
        Key = key;
    }
}
