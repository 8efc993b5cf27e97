/*
 * Four settable Vector3 values, position, velocity, target and heading, each with its own getter
 * and setter.
 */
using UnityEngine;

internal interface MotionState
{
    Vector3 GetPosition();
    void SetPosition(Vector3 position);
    Vector3 GetVelocity();
    void SetVelocity(Vector3 velocity);
    Vector3 GetTarget();
    void SetTarget(Vector3 target);
    Vector3 GetHeading();
    void SetHeading(Vector3 heading);
}
