/*
 * Most settings are fixed numbers returned from getters, while the grounded, force, slope and
 * speed values are settable properties that other code fills each step. The rigidbody is looked up
 * from this object upward on every access, and machineRoot is that body's own object. Wheel data
 * is built lazily: the first read of wheelData or wheelColliders makes a single wheel on this
 * transform, and later reads return the same objects.
 */
using Svelto.DataStructures;
using UnityEngine;

namespace Simulation.Hardware.Movement.TankTracks
{
    /// <summary>
    /// Implementor on a tank track: its drive and turn settings, its wheel's collider (which the
    /// wheel collider engine adds and by which the track is grounded), the forces that the tracks'
    /// engine leaves on it for the physics step, and its art (the prefab's regular and support
    /// parents and its track's renderer, which scrolls with its speed).
    /// </summary>
    internal sealed class TankTrackImplementor : MonoBehaviour, PositionComponent, MovementData2, GroundedState, IPendingForces, BuffsComponent,
        ICentreOfMassDistance, MovementSettings, AudioComponent, ITurnRateSettings, DamageData, SlopeSettings, MovementLimits, AiComponent,
        PhysicsComponent, VisionComponent, LifetimeComponent, IComponentTimer, IComponentLink, EngineComponent2, TransformData,
        ISpinningItemsHolder, ISuspensionItemsHolder, ITrackScrollSource, IRaycastConfig, LoadoutData, IPreviousPosition, ITrackRpm,
        IMachineRootHolder, MountPoint, RankingData
    {
        public GameObject regular, support;
        public TrackScrollItem scroll;

        public Transform Transform { get { return transform; } }
        /// <summary>
        /// No caching: each read of rb or machineRoot searches this object and its parents; with no
        /// rigidbody found, rb is null and machineRoot throws.
        /// </summary>
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
        public GameObject machineRoot { get { return rb.gameObject; } }

        public bool grounded { get; set; }
        public int groundedWheelCount { get; set; }
        public Vector3 pendingForce { get; set; }
        public Vector3 pendingVelocityChangeForce { get; set; }
        public Vector3 peviousCentreOfMass { get; set; }
        public float distance { get; set; }
        /// <summary>
        /// Starts at 1 rather than the default 0, and keeps that value until something sets it.
        /// </summary>
        public float currentSlopeScalar { get; set; } = 1f;
        public bool stopped { get; set; }
        public bool turning { get; set; }

        /// <summary>
        /// Fixed for every track and not read from any data: turning is capped at 45 while moving
        /// and 90 when stopped, and the friction angles run from 30 to 60 with a minimum scalar of
        /// 0.1.
        /// </summary>
        public float acceleration { get { return 10f; } }
        public float turnAcceleration { get { return 180f; } }
        public float turnMaxRate { get { return 90f; } }
        public float turnTangentalAcceleration { get { return 10f; } }
        public float turnTangentalMaxSpeed { get { return 10f; } }
        public float maxTurnRateMoving { get { return 45f; } }
        public float maxTurnRateStopped { get { return 90f; } }
        public float angleWithMaxFriction { get { return 30f; } }
        public float angleWithMinFriction { get { return 60f; } }
        public float minFrictionScalar { get { return 0.1f; } }
        public float stoppedFrictionStiffness { get { return 1f; } }
        public float movingFrictionStiffness { get { return 1f; } }
        public int level { get { return 1; } }

        public Transform forcePointTransform { get { return transform; } }
        public Vector3 forcePoint { get; set; }
        public Vector3 forcePointOffset { get; set; }
        /// <summary>
        /// No particle systems or emission states: each call returns a new empty array and
        /// SetActive does nothing, so callers looping over them do no work.
        /// </summary>
        public ParticleSystem[] GetParticleSystems() { return new ParticleSystem[0]; }
        public bool[] GetEmissionStates() { return new bool[0]; }
        public void SetActive(bool active) { }

        public GameObject regularParent { get { return regular; } }
        public GameObject supportParent { get { return support; } }
        public string audioEvent { get; set; }

        /// <summary>
        /// Likewise there are no spinning or suspension items, and each read allocates a new empty
        /// array.
        /// </summary>
        public WheelSpinItem[] spinningItems { get { return new WheelSpinItem[0]; } }
        public TrackSuspensionItem[] suspensionItems { get { return new TrackSuspensionItem[0]; } }
        public TrackScrollItem trackScroll { get { return scroll; } }
        public int raycastLayer { get { return PhysicsLayers.HoverMask; } }
        public float trackSpeed { get; set; }
        public Vector3 previousPos { get; set; }
        public float rpm { get; set; }
        public float trackTurnSpeed { get; set; }

        WheelColliderData[] _wheelData;
        FasterList<WheelColliderData> _wheelColliders;

        public WheelColliderData[] wheelData
        {
            get
            {
                // The one wheel sits on the track's own transform, with radius 0.5, mass 20,
                // suspension distance 0.3, spring 35000 and damper 4500. The ?? assignment builds
                // it once, and every later read gets the same array.
                return _wheelData ?? (_wheelData = new[] { new WheelColliderData { wheelObj = transform, wheelTransform = transform, radius = 0.5f, mass = 20f,
                    suspensionDistance = 0.3f, spring = 35000f, damper = 4500f, targetPosition = 0.5f, wheelDampingRate = 0.25f } });
            }
        }

        /// <summary>
        /// Made from wheelData on first read, which also forces wheelData to be built, so both
        /// start from the same single wheel.
        /// </summary>
        public FasterList<WheelColliderData> wheelColliders { get { return _wheelColliders ?? (_wheelColliders = new FasterList<WheelColliderData>(wheelData)); } }
    }
}
