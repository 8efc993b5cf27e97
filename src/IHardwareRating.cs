/// <summary>
/// Exposes one read-only unsigned integer, cpuRating, so it cannot be negative.
/// </summary>
interface IHardwareRating
{
    uint cpuRating { get; }
}
