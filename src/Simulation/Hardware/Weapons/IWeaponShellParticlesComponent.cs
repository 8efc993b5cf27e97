/*
 * Exposes a shell particle prefab, the transforms where shells appear, and a settable next shell
 * location number.
 */
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    public interface IWeaponShellParticlesComponent
    {
        GameObject shellParticlesPrefab { get; }

        Transform[] shellParticlesLocations { get; }

        int nextShellLocation { get; set; }
    }
}
