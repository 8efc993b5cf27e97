using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
#pragma warning disable 1591 // Disables the warning about missing XML comments

    /// <summary>
    /// MonoBehaviour that represents the entity factory implementation for the propeller.
    /// </summary>
    class PropellerEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        /// <summary>
        /// Ignores args; every MonoBehaviour on this GameObject, not its children, is handed to the
        /// descriptor as an implementor.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
           return new GameEntityDescriptor2(this.gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
