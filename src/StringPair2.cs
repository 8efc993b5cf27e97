/// <summary>
/// Immutable value pair of two strings, set once by the constructor.
/// </summary>
internal struct StringPair2
{
    public readonly string First;
    public readonly string Second;

    public StringPair2(string first, string second)
    {
        First = first;
        Second = second;
    }
}
