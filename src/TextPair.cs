/// <summary>
/// Immutable string pair whose Key and Value the constructor sets once.
/// </summary>
internal sealed class TextPair
{
    public readonly string Key;
    public readonly string Value;

    public TextPair(string key, string value)
    {
        Key = key;
        Value = value;
    }
}
