using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// MonoBehaviour that builds the entity of a weapon whose shots fly under gravity and damage an
    /// area (DefaultEntityDescriptor: its damage profile set from its stats, its shot spawned with
    /// it): every MonoBehaviour on this GameObject is handed to the descriptor as an implementor,
    /// with the weapon's crosshair state and the arguments given.
    /// </summary>
    class BallisticWeaponEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            EntityDescriptor descriptor = new DefaultEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
            descriptor.AddImplementors(new CrosshairState());
            if (args != null)
                descriptor.AddImplementors(args);
            return descriptor;
        }
    }
}
