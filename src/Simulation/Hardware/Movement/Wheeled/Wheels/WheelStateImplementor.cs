/*
 * Nearly all members are plain settable properties with no logic, so each value is whatever its
 * last writer left. cubeInput is looked up on this object and rb on this object or its parents,
 * both on each read. The force point is always this object's transform.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Wheeled.Wheels
{
    /// <summary>
    /// A wheel's state as the engines set it each step: its ground, speed, slip, load and the forces
    /// pending on it, with its transform and the machine's rigidbody.
    /// </summary>
    class WheelStateImplementor : MonoBehaviour, AnimationData, EffectData, IWheelSpeed, ICubeInputProvider, IPendingForces, ISlopeState, IForcePoint,
        IDistanceFactorHolder, IWheelLoadHolder, WheelSlipData, IAudioTrackHolder, IForcePointComponent, PositionComponent, MovementData2
    {
        public bool grounded { get; set; }
        public Vector3 hitNormal { get; set; }
        public float distanceToGround { get; set; }
        public Vector3 prevPosition { get; set; }
        public Quaternion prevRotation { get; set; }
        public float prevSpeed { get; set; }
        public float wheelSpeed { get; set; }
        public CubeInput cubeInput { get { return GetComponent<CubeInput>(); } }
        public Vector3 pendingForce { get; set; }
        public Vector3 pendingVelocityChangeForce { get; set; }
        /// <summary>
        /// Starts at 1, not the default 0, until a writer sets it.
        /// </summary>
        public float currentSlopeScalar { get; set; } = 1f;
        public Transform forcePointTransform { get { return transform; } }
        public Vector3 forcePoint { get; set; }
        public float distanceFactor { get; set; }
        public float wheelLoad { get; set; }
        public float forwardSlip { get; set; }
        public float sidewaysSlip { get; set; }
        public Vector3 sidewaysDir { get; set; }
        public Quad TTS { get; set; }
        public Vector3 forcePointComponentTS { get; set; }
        public Transform Transform { get { return transform; } }
        /// <summary>
        /// Null when no rigidbody sits on this object or above it.
        /// </summary>
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
    }
}
