/*
 * A get and set pair for a target position as a Vector3.
 */
using UnityEngine;

interface ITargetPositionState
{
    Vector3 GetTargetPosition();
    void SetTargetPosition(Vector3 value);
}
