/*
 * Minimap component state. It holds zoom and ping-context flags, zoom factor, close time, scaled
 * and unscaled half sizes, pixel offset, default and ping cursors, and ping indicator names by
 * PingType.
 */
using Svelto.ES.Legacy;
using UnityEngine;

internal interface MinimapComponent : IComponent
{
    bool GetIsMinimapZoomed();
    bool GetIsPingContextActive();
    float GetZoomedMapFactor();
    float GetCloseTime();
    float GetScaledHalfMapSize();
    float GetUnscaledHalfMapSize();
    bool GetCanPing();
    string GetPingIndicatorNameOfType(Simulation.PingType pingType);
    Vector2 GetPixelOffset();
    Texture2D GetDefaultMouseCursor();
    Texture2D GetPingMouseCursor();
    void SetIsPingContextActive(bool active);
    void SetCanPing(bool canPing);
    void ToggleMinimap();
}
