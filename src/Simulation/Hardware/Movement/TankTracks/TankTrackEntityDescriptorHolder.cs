using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Movement.TankTracks
{
#pragma warning disable 1591 // Disables the warning about missing XML comments

    /// <summary>
    /// MonoBehaviour that represents the entity factory implementation for tank tracks.
    /// </summary>
    class TankTrackEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        /// <summary>
        /// Ignores args; every MonoBehaviour on this GameObject, not its children, is handed to the
        /// descriptor as an implementor.
        /// </summary>
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
           return new PlayerEntityDescriptor4(this.gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
