using UnityEngine;

namespace Simulation.Hardware.Movement
{
    /// <summary>
    /// Implementor on a movement cube: holds the cube's CPU rating and its item descriptor.
    /// </summary>
    internal class BaseMovementImplementor : MonoBehaviour, IHardwareRating, IItemHolder
    {
        public uint cpuRating { get; set; }

        public ItemDescriptor itemDescriptor { get; set; }
    }
}
