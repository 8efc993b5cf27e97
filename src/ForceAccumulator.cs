/*
 * Settable position vector and settable float speed.
 */
using UnityEngine;

internal interface ForceAccumulator
{
    Vector3 GetPosition();
    void SetPosition(Vector3 position);
    float GetSpeed();
    void SetSpeed(float speed);
}
