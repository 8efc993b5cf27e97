/*
 * Vector3 position stored and read through get and set methods.
 */
using UnityEngine;

internal interface IPositionState
{
    Vector3 GetPosition();
    void SetPosition(Vector3 position);
}
