/*
 * Lets a Unity GameObject describe itself to the Svelto ECS entity builder. When asked, it gathers
 * every MonoBehaviour on its own GameObject and passes them to a new ModuleEntityDescriptor as the
 * entity's implementors.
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
    public class EmpModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Explicit interface implementation, so it can only be reached through an
        /// IEntityDescriptorHolder reference.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            // This holder is itself a MonoBehaviour on this GameObject, so the array always holds
            // at least one element.
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new ModuleEntityDescriptor(components);
        }
    }
}
