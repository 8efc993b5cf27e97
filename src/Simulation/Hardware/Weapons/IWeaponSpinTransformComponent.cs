/*
 * Gives the spinning barrel's transform and a read-only float scale for its spin speed.
 */
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    public interface IWeaponSpinTransformComponent
    {
        Transform spinBarrelTransform { get; }
        float spinBarrelSpeedScale { get; }
    }
}
