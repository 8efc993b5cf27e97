/*
 * Supplies the Svelto ECS entity builder with a MachineEntityDescriptor2. Its implementors are all
 * MonoBehaviour components attached to the aerofoil holder's own GameObject.
 */
using Simulation;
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

namespace Simulation.Hardware.Movement.Aerofoil
{
    class AerofoilEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        /// <summary>
        /// Accessible only via the interface. A new component array and descriptor are produced on
        /// each call.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new MachineEntityDescriptor2(components);
        }
    }
}
