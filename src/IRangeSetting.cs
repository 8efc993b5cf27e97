/// <summary>
/// One read-write float, maxRange.
/// </summary>
interface IRangeSetting
{
    float maxRange { get; set; }
}
