/// <summary>
/// Current and previous maximum speed ratios, both read-write.
/// </summary>
interface ISpeedRatio
{
    float maxSpeedRatio { get; set; }
    float prevMaxSpeedRatio { get; set; }
}
