/// <summary>
/// Exposes one read-only float acceleration value.
/// </summary>
interface IAccelerationHolder
{
    float acceleration { get; }
}
