/*
 * Answers the Svelto ECS builder's request for a descriptor by wrapping all MonoBehaviour
 * components on the holder's GameObject in an AIAgentEntityDescriptor.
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
    class ModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Implemented publicly rather than explicitly, so unlike the other holders shown here it
        /// can be called on a ModuleEntityDescriptorHolder reference without a cast. Every call
        /// collects a fresh component array and returns a new descriptor instance.
        /// </summary>
        public EntityDescriptor BuildDescriptorType(object[] a)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new AIAgentEntityDescriptor(components);
        }
    }
}
