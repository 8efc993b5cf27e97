/*
 * Hands the Svelto ECS entity builder a PlayerEntityDescriptor2 whose implementors are the
 * MonoBehaviours attached to this holder's GameObject. The descriptor is created on demand through
 * the interface.
 */
using Simulation;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Movement.Aerofoil;
using Simulation.Hardware.Movement.Hovers;
using Simulation.Hardware.Movement.InsectLegs;
using Simulation.Hardware.Movement.MechLegs;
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

namespace Simulation.Hardware.Modules
{
    class RadarModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Reachable only through IEntityDescriptorHolder. The result includes this holder among
        /// the implementors, because GetComponents does not exclude the caller.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new PlayerEntityDescriptor2(components);
        }
    }
}
