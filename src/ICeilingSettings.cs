/// <summary>
/// Exposes one read-only float, ceilingHeightModifier, with no setter here.
/// </summary>
interface ICeilingSettings
{
    float ceilingHeightModifier { get; }
}
