/*
 * Holds angular velocity plus maximum acceleration, maximum and initial rotation speeds in
 * radians.
 */
using UnityEngine;

interface IBodyHandle
{
    Vector3 angularVelocity { get; set; }

    float maxRotationAccelerationRad { get; set; }

    float maxRotationSpeedRad { get; set; }

    float initialRotationSpeedRad { get; set; }
}
