using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// MonoBehaviour that builds a weapon's entity (FullEntityDescriptor): every MonoBehaviour on
    /// this GameObject is handed to the descriptor as an implementor, with the weapon's crosshair
    /// state and the arguments given.
    /// </summary>
    class WeaponEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            EntityDescriptor descriptor = new FullEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
            descriptor.AddImplementors(new CrosshairState());
            if (args != null)
                descriptor.AddImplementors(args);
            return descriptor;
        }
    }
}
