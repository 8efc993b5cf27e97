/*
 * When the Svelto ECS builder asks this GameObject for its descriptor, the holder collects the
 * GameObject's MonoBehaviour components. It returns them wrapped in a new PartEntityDescriptor.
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
    public class ShieldModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Returns a new descriptor on every call. Disabled MonoBehaviours are also returned by
        /// GetComponents, so they are passed on as implementors too.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new PartEntityDescriptor(components);
        }
    }
}
