/// <summary>
/// Pairs a string with unsigned start and length values, so neither can be negative.
/// </summary>
struct StringRange
{
    internal string Text;
    internal uint Start;
    internal uint Length;
}
