namespace Smaa
{
    /// <summary>
    /// Quality levels ordered Low to Ultra by value, plus Custom as 4.
    /// </summary>
    public enum QualityPreset
    {
        Low = 0,
        Medium = 1,
        High = 2,
        Ultra = 3,
        Custom = 4
    }
}
