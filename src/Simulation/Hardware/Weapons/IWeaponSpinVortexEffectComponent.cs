/*
 * Renderer for a spin vortex effect and a read-only float threshold for it.
 */
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    public interface IWeaponSpinVortexEffectComponent
    {
        Renderer spinVortexRenderer { get; }

        float spinVortexThreshold { get; }
    }
}
