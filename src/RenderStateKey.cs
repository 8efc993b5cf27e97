/// <summary>
/// Immutable record of four uint ids, an enabled flag and two double weights, all set once by the
/// constructor. It has no equality override, so comparisons are by reference.
/// </summary>
internal sealed class RenderStateKey
{
    public readonly uint FirstId;
    public readonly uint SecondId;
    public readonly uint ThirdId;
    public readonly uint FourthId;
    public readonly bool IsEnabled;
    public readonly double FirstWeight;
    public readonly double SecondWeight;

    public RenderStateKey(uint firstId, uint secondId, uint thirdId, uint fourthId, bool isEnabled, double firstWeight, double secondWeight)
    {
        FirstId = firstId;
        SecondId = secondId;
        ThirdId = thirdId;
        FourthId = fourthId;
        IsEnabled = isEnabled;
        FirstWeight = firstWeight;
        SecondWeight = secondWeight;
    }
}
