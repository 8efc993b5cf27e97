/// <summary>
/// Exposes a read-only array of wheel collider data.
/// </summary>
internal interface MountPoint
{
    Simulation.WheelColliderData[] wheelData { get; }
}
