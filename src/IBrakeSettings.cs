/// <summary>
/// Exposes one read-only float brake force.
/// </summary>
internal interface IBrakeSettings
{
    float brakeForce { get; }
}
