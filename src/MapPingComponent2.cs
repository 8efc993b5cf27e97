/*
 * Component that gives a map ping's initial colour and scale, camera distance, and colour-decrease
 * and scale-up percentages. It also sets the ping's scale, colours and label.
 */
using Svelto.ES.Legacy;
using UnityEngine;

internal interface MapPingComponent2 : IComponent
{
    Color GetMapPingInitialColor();
    Vector3 GetMapPingInitialScale();
    float GetCameraDistance();
    float GetDecresingColorPercentage();
    float GetScalingUpPercentage();
    void SetMapPingScale(Vector3 scale);
    void SetMapPingColor(Color color, Color outlineColor);
    void SetMapPingLabel(string label);
}
