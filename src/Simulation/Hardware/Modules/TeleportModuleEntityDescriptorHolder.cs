/*
 * Acts as the Svelto ECS descriptor source for its GameObject. On request it returns a
 * GameEntityDescriptor4 built from every MonoBehaviour component sitting on that same GameObject,
 * this holder included.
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
    public class TeleportModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {

        /// <summary>
        /// Child GameObjects are not searched. Any implementor that must take part has to be
        /// attached directly to this GameObject.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] a)
        {
            var components = gameObject.GetComponents<MonoBehaviour>();
            return new GameEntityDescriptor4(components);
        }
    }
}
