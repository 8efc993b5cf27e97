using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
    /// <summary>
    /// A thruster part, such as a propeller. direction is set on the prefab; MachineSideInitialiser
    /// gives it the faces that it pushes along: one face, or the faces for forward, sideways and up
    /// input. The thruster engine reads here its push (along direction turned with the part, with
    /// force), the input of the part's cube, the state of its push and its ramp, its pitch damping,
    /// its machine's face counts, its place and body and the particles it plays; the spin sound
    /// reads its spin.
    /// </summary>
    class ThrusterComponentImplementor : MonoBehaviour, PhysicsStateComponent, PositionComponent, MovementData2, AnimationComponent, HealthComponent, IReceiver, AiComponent,
        VisualsComponent, UiComponent, OwnershipComponent, TimerComponent, IRangeSource, EngineComponent2, ISpinningSpeedHolder, WeaponComponent, ShieldComponent, PowerComponent, LocationComponent
    {
        public Vector3 direction;
        public float force, accelerationDelay, minDamping, maxDamping;
        public ParticleSystem[] particles = new ParticleSystem[0];
        bool[] emitting;
        int upLinks, downLinks;

        public CubeFace forwardFacing { get; private set; }

        public CubeFace strafeFacing { get; private set; }

        public CubeFace verticalFacing { get; private set; }

        public void SetFacingDirection(CubeFace facing)
        {
            SetFacingDirection(facing, facing, facing);
        }

        public void SetFacingDirection(CubeFace forward, CubeFace strafe, CubeFace vertical)
        {
            forwardFacing = forward;
            strafeFacing = strafe;
            verticalFacing = vertical;
        }

        public CubeFace GetThrustFace() { return forwardFacing; }
        public CubeFace GetPitchFace() { return verticalFacing; }
        public CubeFace GetStrafeFace() { return strafeFacing; }

        public Transform Transform { get { return transform; } }
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
        public int level { get; set; } = 1;

        public CubeInput cubeInput { get { return GetComponent<CubeInput>(); } }
        public float strafeAcceleration { get; set; }

        public ItemCategory GetItemCategory() { return GetComponent<BaseMovementImplementor>().itemDescriptor.itemCategory; }
        Vector3 HealthComponent.direction { get { return transform.TransformDirection(direction); } }
        public float GetForceMagnitude() { return force; }
        float ShieldComponent.forceMagnitude { get { return force; } }

        public float received { get; set; }
        public bool forceApplied { get; set; }
        public Vector3 forceDirection { get; set; }

        public Transform forcePointTransform { get { return transform; } }
        public Vector3 forcePoint { get; set; }
        public Vector3 forcePointOffset { get; set; }
        public Vector3 forcePointComponentTS { get; set; }
        public ParticleSystem[] GetParticleSystems() { return particles; }
        public bool[] GetEmissionStates() { return emitting ?? (emitting = new bool[particles.Length]); }

        public int GetUpFaceCount() { return upLinks; }
        public void SetUpLinks(int count) { upLinks = count; }
        public int GetDownFaceCount() { return downLinks; }
        public void SetDownLinks(int count) { downLinks = count; }

        public ControlKind type { get { return ControlKind.Thruster; } }

        public float GetAccelerationDelay() { return accelerationDelay; }
        public float accelerationPercent { get; set; } = 1f;
        public float startApplyForceTime { get; set; }

        public float GetMinRange() { return minDamping; }
        public float GetMaxRange() { return maxDamping; }

        public float normalizedSpinningSpeed { get { return forceApplied ? 1f : 0f; } }
        public string[] soundEvent { get; } = new string[0];
    }
}
