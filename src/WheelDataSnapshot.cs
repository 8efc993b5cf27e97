using UnityEngine;

/// <summary>
/// A wheel's collider as the physics step last read it: its radius, steering angle, world
/// position, suspension length and the contact point in its own space. Value-type fields only, so
/// each copy is independent of the original.
/// </summary>
struct WheelDataSnapshot
{
    public float wheelRadius;
    public float steerAngle;
    public Vector3 positionWS;
    public float suspensionDistance;
    public Vector3 cornerPosLocal;
}
