/// <summary>
/// Stores settable teleport time, camera time and camera delay floats.
/// </summary>
interface PlayerRoster
{
    float teleportTime { get; set; }

    float cameraTime { get; set; }

    float cameraDelay { get; set; }
}
