/*
 * Provides the Svelto ECS entity builder with a MultiNodeEntityDescriptor. The descriptor is built
 * from the complete set of MonoBehaviour components found on the same GameObject as this holder.
 */
using Simulation;
using Simulation.Hardware.Movement;
using Simulation.Hardware.Movement.Aerofoil;
using Simulation.Hardware.Movement.Hovers;
using Simulation.Hardware.Movement.InsectLegs;
using Simulation.Hardware.Movement.MechLegs;
using Simulation.Hardware.Movement.Rotors;
using Simulation.Hardware.Movement.Shared;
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
    class PowerModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Each call builds a new descriptor, so components added to or removed from the GameObject
        /// between calls are reflected in the next result.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            // Only the holder's own GameObject is searched, not its children.
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new MultiNodeEntityDescriptor(components);
        }
    }
}
