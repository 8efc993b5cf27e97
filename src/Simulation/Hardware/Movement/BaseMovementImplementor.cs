using UnityEngine;

namespace Simulation.Hardware.Movement
{
    /// <summary>
    /// Implementor on a movement cube: holds the cube's CPU rating.
    /// </summary>
    internal class BaseMovementImplementor : MonoBehaviour, IHardwareRating
    {
        public uint cpuRating { get; set; }
    }
}
