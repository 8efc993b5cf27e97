/*
 * Returns a BasicEntityDescriptor to the Svelto ECS builder, built from the MonoBehaviour
 * components on this rotor blade holder's GameObject.
 */
using Simulation;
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

namespace Simulation.Hardware.Movement.Rotors
{
    class RotorBladeEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Explicit interface member. A new descriptor is created on every call, with components
        /// taken from this GameObject alone.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new BasicEntityDescriptor(components);
        }
    }
}
