using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Movement.Wheeled.Wheels
{
    /// <summary>
    /// MonoBehaviour that builds a wheel's entity: every MonoBehaviour on this GameObject is handed
    /// to the descriptor as an implementor, with the arguments given.
    /// </summary>
    class WheelEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            EntityDescriptor descriptor = new CoreEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
            if (args != null)
                descriptor.AddImplementors(args);
            return descriptor;
        }
    }
}
