/*
 * Provides renderers for a weapon heat effect and separate speeds for heat going up and going
 * down.
 */
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    public interface IWeaponHeatEffectComponent
    {
        Renderer[] heatRenderers { get; }
        float heatIncreaseSpeed { get; }
        float heatDecreaseSpeed { get; }
    }
}
