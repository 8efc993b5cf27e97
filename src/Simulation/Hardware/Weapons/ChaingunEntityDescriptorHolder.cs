using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// MonoBehaviour that builds a chaingun's entity (GameEntityDescriptor3, a weapon with its spin
    /// and its shared data): every MonoBehaviour on this GameObject is handed to the descriptor as an
    /// implementor, with the weapon's crosshair state and the arguments given.
    /// </summary>
    class ChaingunEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            EntityDescriptor descriptor = new GameEntityDescriptor3(gameObject.GetComponents<MonoBehaviour>());
            descriptor.AddImplementors(new CrosshairState());
            if (args != null)
                descriptor.AddImplementors(args);
            return descriptor;
        }
    }
}
