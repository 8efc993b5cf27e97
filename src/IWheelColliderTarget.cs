/*
 * Receives WheelColliderData and an activation call; the interface is marked
 * SkipDoubleImplementorCheck.
 */
using Svelto.ECS;
using UnityEngine;
using Simulation;

[SkipDoubleImplementorCheck]
interface IWheelColliderTarget
{
    void WheelColliderActivated();
    void SetWheelColliderInfo(WheelColliderData wCData);
}
