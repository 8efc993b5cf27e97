/// <summary>
/// Mutable pair of two strings set by the constructor.
/// </summary>
internal sealed class StringPair3
{
    public string First;

    public string Second;

    public StringPair3(string first, string second)
    {
        First = first;
        Second = second;
    }
}
