using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Movement.Wheeled.Skis
{
#pragma warning disable 1591 // Disables the warning about missing XML comments

    /// <summary>
    /// MonoBehaviour that represents the entity factory implementation for aircraft skis.
    /// </summary>
    class SkiEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        /// <summary>
        /// Ignores args; every MonoBehaviour on this GameObject, not its children, is handed to the
        /// descriptor as an implementor.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
           return new ShieldEntityDescriptor(this.gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
