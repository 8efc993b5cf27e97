using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Weapons.RocketLauncher
{
    /// <summary>
    /// MonoBehaviour that builds a rocket launcher's entity (RocketLauncherEntityDescriptor): every
    /// MonoBehaviour on this GameObject is handed to the descriptor as an implementor, with the
    /// weapon's crosshair state and the arguments given.
    /// </summary>
    class RocketLauncherEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            EntityDescriptor descriptor = new RocketLauncherEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
            descriptor.AddImplementors(new CrosshairState());
            if (args != null)
                descriptor.AddImplementors(args);
            return descriptor;
        }
    }
}
