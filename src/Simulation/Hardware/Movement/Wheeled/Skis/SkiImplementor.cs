using UnityEngine;

namespace Simulation.Hardware.Movement.Wheeled.Skis
{
    /// <summary>
    /// Implementor on a ski: the rays that find the ground under its front and back (from its
    /// raycast point, the prefab's ski), the suspension's travel between its compressed and
    /// extended offsets with the offset and tilt that the suspension engine gives it, and its
    /// speed along the machine.
    /// </summary>
    internal sealed class SkiImplementor : MonoBehaviour, InventoryData2, StateData, TargetData, AudioComponent3
    {
        public Transform ski;

        public Vector3 compressedOffset { get; set; } = new Vector3(0f, 0.15f, 0f);
        public Vector3 extendedOffset { get; set; } = new Vector3(0f, -0.15f, 0f);
        public float travel { get; set; } = 0.3f;
        public Vector3 localPosition { get; set; }

        public Transform raycastPoint { get { return ski; } }
        public float raycastOffset { get; set; } = 0.5f;
        public float raycastDist { get; set; } = 0.5f;
        public float raycastBackTrack { get; set; } = 0.2f;

        public Quaternion currentRotation { get; set; } = Quaternion.identity;

        public float currentSpeed { get; set; }
        public bool movingBackwards { get; set; }
    }
}
