/// <summary>
/// A read-only motorized flag, an acceleration, and a time to reach maximum acceleration.
/// </summary>
interface IMotorSettings
{
    bool motorized { get; }
    float acceleration { get; }
    float timeToMaxAcceleration { get; }
}
