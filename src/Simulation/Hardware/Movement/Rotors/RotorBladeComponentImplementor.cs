using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// A rotor blade part: its data, whose face and flipped flag MachineSideInitialiser sets from the
    /// blade's facing and its place against the machine's midpoint, and which the rotor engines read;
    /// its place and body; and its tuning, the prefab's values, which the hover vehicle engine sums
    /// over the machine's rotors: height, strafe, turn, level and drift rates, its radius and tilts,
    /// its hover angles, ceiling and push.
    /// </summary>
    class RotorBladeComponentImplementor : MonoBehaviour, RigidbodyComponent, PositionComponent, MovementData2, IHeightControl, AnimationComponent,
        AudioComponent, RendererComponent, ILevelTuning, DamageComponent, IForcePointScale, ICeilingSettings, ShieldComponent, VisualComponent2
    {
        CubeFaceData _rotorData = new CubeFaceData();

        public CubeFaceData rotorData { get { return _rotorData; } }

        public Transform Transform { get { return transform; } }
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }

        public float heightMaxChangeSpeed { get; set; } = 10f;
        public float heightAcceleration { get; set; } = 20f;
        public float strafeAcceleration { get; set; } = 10f;
        public CubeInput cubeInput { get; set; }
        public float turnAcceleration { get; set; } = 90f;
        public float turnMaxRate { get; set; } = 90f;
        public float turnTangentalAcceleration { get; set; } = 10f;
        public float turnTangentalMaxSpeed { get; set; } = 10f;
        public float driftAcceleration { get; set; } = 5f;
        public float driftMaxSpeedAngle { get; set; } = 30f;
        public float levelAcceleration { get; set; } = 360f;
        public float levelMaxRate { get; set; } = 180f;
        public float rotorRadius { get; set; } = 2f;
        public float zeroTiltRadius { get; set; } = 0.5f;
        public float tiltDegrees { get; set; } = 15f;
        public float movementTilt { get; set; } = 10f;
        public float bankTilt { get; set; } = 10f;
        public float fullHoverAngle { get; set; } = 30f;
        public float minHoverAngle { get; set; } = 60f;
        public float minHoverRatio { get; set; } = 0.5f;
        public float forcePointScale { get; set; } = 1f;
        public float ceilingHeightModifier { get; set; } = 1f;
        public float forceMagnitude { get; set; } = 100f;
        public int audioLevel { get; set; } = 1;
    }
}
