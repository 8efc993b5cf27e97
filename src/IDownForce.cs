/// <summary>
/// Exposes one read-only float, downAngleForce.
/// </summary>
interface IDownForce
{
    float downAngleForce { get; }
}
