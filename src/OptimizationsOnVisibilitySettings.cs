using UnityEngine;

[System.Serializable]
internal sealed class OptimizationsOnVisibilitySettings
{
    // Amount (percent) of ratio for a Renderer volume to touch the viewport to trigger the lower render quality
    public float findViewportTolerance = 0.2f;
    /// <summary>
    /// Threshold for losing the viewport; at 0.1 it sits below the 0.2 find threshold.
    /// </summary>
    public float loseViewportTolerance = 0.1f;
    // Dont trigger visibility optimization if the camera is too far away
    public float maxCameraActivityDistance = 100;
}
