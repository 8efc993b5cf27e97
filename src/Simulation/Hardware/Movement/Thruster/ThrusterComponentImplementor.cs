using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
    /// <summary>
    /// A thruster part, such as a propeller. direction is set on the prefab; MachineSideInitialiser
    /// gives it the faces that it pushes along: one face, or the faces for forward, sideways and up
    /// input. The thruster engine reads its push (along direction, turned with the part, with the
    /// prefab's force), the input of the part's cube, the state of its push and its ramp, its
    /// machine's face counts, its place and body; the spin sound reads its spin.
    /// </summary>
    class ThrusterComponentImplementor : MonoBehaviour, PhysicsStateComponent, HealthComponent, PositionComponent, MovementData2, AnimationComponent, IReceiver,
        AiComponent, IRangeSource, VisualsComponent, UiComponent, OwnershipComponent, TimerComponent, EngineComponent2, dpl, WeaponComponent, ShieldComponent,
        PowerComponent, LocationComponent
    {
        public Vector3 direction;

        public float forceMagnitude = 100f;

        public float accelerationDelay = 0.5f;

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
        public CubeFace GetStrafeFace() { return strafeFacing; }
        public CubeFace GetPitchFace() { return verticalFacing; }

        public ItemCategory GetItemCategory() { return GetComponent<BaseMovementImplementor>().itemDescriptor.itemCategory; }
        Vector3 HealthComponent.direction { get { return transform.TransformDirection(direction); } }
        public float GetForceMagnitude() { return forceMagnitude; }
        float ShieldComponent.forceMagnitude { get { return forceMagnitude; } }

        public Transform Transform { get { return transform; } }
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
        public CubeInput cubeInput { get { return GetComponent<CubeInput>(); } }
        public float strafeAcceleration { get; set; }
        public float received { get; set; }

        public Transform forcePointTransform { get { return transform; } }
        public Vector3 forcePoint { get; set; }
        public Vector3 forcePointOffset { get; set; }
        public Vector3 forcePointComponentTS { get; set; }
        public ParticleSystem[] GetParticleSystems() { return new ParticleSystem[0]; }
        public bool[] GetEmissionStates() { return new bool[0]; }
        public bool forceApplied { get; set; }
        public Vector3 forceDirection { get; set; }

        public float GetMinRange() { return 0f; }
        public float GetMaxRange() { return 1f; }

        int _upFaces, _downFaces;
        public int GetUpFaceCount() { return _upFaces; }
        public void SetUpLinks(int count) { _upFaces = count; }
        public int GetDownFaceCount() { return _downFaces; }
        public void SetDownLinks(int count) { _downFaces = count; }

        public ControlKind type { get { return ControlKind.Thruster; } }

        public float GetAccelerationDelay() { return accelerationDelay; }
        public float accelerationPercent { get; set; }
        public float startApplyForceTime { get; set; }

        public int level { get; set; } = 1;
        public float normalizedSpinningSpeed { get { return forceApplied ? 1f : 0f; } }
        public string[] soundEvent { get; } = new string[0];
    }
}
