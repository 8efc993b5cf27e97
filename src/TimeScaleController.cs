/*
 * Nearly stops time in single-player when paused, using 1e-05 rather than zero, and restores
 * normal speed when unpaused. Multiplayer targets are never changed.
 */
using UnityEngine;

internal sealed class TimeScaleController : FlagHandlerBase
{
    public void SetPaused(bool paused)
    {
        if (!WorldSwitchController.IsMultiplayerTarget())
        {
            if (paused)
                Time.timeScale = 1e-05f;
            else
                Time.timeScale = 1f;
        }
    }
}
