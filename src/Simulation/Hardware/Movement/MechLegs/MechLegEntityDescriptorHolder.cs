/*
 * Builds a CombatEntityDescriptor3 for the Svelto ECS builder from every MonoBehaviour on the
 * holder's GameObject.
 */
using Simulation;
using Simulation.Hardware.Movement.Hovers;
using Simulation.Hardware.Movement.Rotors;
using Simulation.Hardware.Weapons;
using Simulation.Hardware.Weapons.Missile;
using Simulation.Hardware.Weapons.Projectile;
using Simulation.Hardware.Weapons.Shared;
using Simulation.Hardware.Weapons.Shared.Emission;
using Simulation.SubSystems.Pathing;
using Simulation.Turrets;
using Simulation.Visuals;
using Svelto.ECS;
using Svelto.ECS.Hybrid;
using UnityEngine;

namespace Simulation.Hardware.Movement.MechLegs
{
    class MechLegEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Each call returns a fresh descriptor. Only components attached directly to this
        /// GameObject, this holder included, become implementors.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new CombatEntityDescriptor3(components);
        }
    }
}
