/// <summary>
/// Distances from the camera at which a machine's scripts switch off and on again, and beyond
/// which no visibility check runs.
/// </summary>
[System.Serializable]
internal sealed class ScriptsOnVisibilitySettings
{
    public float cameraLowerInactivityDistance;
    public float cameraUpperInactivityDistance;
    public float maxCameraActivityDistance;
}
