/*
 * Exposes a wheel's tuning as properties with defaults that the prefab or other code may
 * overwrite, plus a collider description built on demand. wheelData builds a one-element array on
 * its first read from this transform and the wheelRadius of that moment, then keeps it.
 * wheelColliderData always returns that element, so later changes to wheelRadius don't reach the
 * cached collider data.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Wheeled.Wheels
{
    /// <summary>
    /// A wheel's settings, the prefab's values: motor, brake, suspension, steering, friction on
    /// slopes, anti-roll and damping, and its collider's data.
    /// </summary>
    class WheelSettingsImplementor : MonoBehaviour, IMotorSettings, IBrakeSettings, IWheelSettings2, EffectsComponent, SlopeSettings,
        IFrictionStiffness, IAntiRoll, IDampingSource, IDownForce, EngineComponent2, cqm, IWheelData, ComponentData16, ComponentData09, MountPoint, WheelData
    {
        public bool motorized { get; set; } = true;
        public float acceleration { get; set; } = 2.5f;
        public float timeToMaxAcceleration { get; set; } = 1f;
        public float brakeForce { get; set; } = 20f;

        public float fullSuspensionDistance { get; set; } = 0.8f;
        public float wheelForwardOffset { get; set; }

        public bool steerable { get; set; } = true;
        public float maxSteeringReduction { get; set; } = 0.5f;
        public float maxSteeringAngle { get; set; } = 30f;
        public float maxSteeringReductionKeyboard { get; set; } = 0.5f;
        public float maxSteeringAngleKeyboard { get; set; } = 30f;
        public float steeringSpeed { get; set; } = 20f;
        public float currentSteeringAngle { get; set; }
        public bool steeringStraight { get; set; }
        public float maxSteeringMultiplier { get; set; } = 1f;
        public float steeringForceMultiplier { get; set; } = 1f;

        public float angleWithMaxFriction { get; set; } = 30f;
        public float angleWithMinFriction { get; set; } = 60f;
        public float minFrictionScalar { get; set; } = 0.1f;
        public float stoppedFrictionStiffness { get; set; } = 1f;
        public float movingFrictionStiffness { get; set; } = 1f;
        public float antirollForce { get; set; } = 1f;
        public bool antiRollForceApplied { get; set; }
        public float angularDamping { get; set; } = 1f;
        public float downAngleForce { get; set; }
        public int level { get; set; } = 1;

        public float wheelRadius { get; set; } = 0.5f;
        /// <summary>
        /// Stored on its own, not derived from wheelRadius: 1 / (2π × 0.5) ≈ 0.318 matches only the
        /// default radius of 0.5, so changing wheelRadius leaves it unchanged unless it is also
        /// set.
        /// </summary>
        public float inverseCircumference { get; set; } = 1f / (2f * Mathf.PI * 0.5f);

        /// <summary>
        /// The wheel always turns about its local x axis.
        /// </summary>
        public Vector3 GetRotationAxis() { return Vector3.right; }

        // The wheel's art (its suspension, hinge, steering node and tyre), which the wheel engine
        // moves to show the wheel: none on the blank prefab, whose cube is the wheel's collider; a
        // ski's suspension and hinge are set on its prefab.
        [field: SerializeField] public Transform suspensionTransform { get; set; }
        [field: SerializeField] public Transform hingeTransform { get; set; }
        /// <summary>
        /// These two carry no SerializeField, so only code can set them, and they stay null until
        /// then.
        /// </summary>
        public Transform steeringNodeTransform { get; set; }
        public Transform wheelToRotateTransform { get; set; }

        WheelColliderData[] _wheelData;

        public WheelColliderData[] wheelData
        {
            get
            {
                // The first read copies wheelRadius and fixes the rest: mass 20, suspension
                // distance 0.3, spring 35000, damper 4500, target position 0.5 and damping rate
                // 0.25. wheelObj and wheelTransform both point at this wheel's own transform.
                return _wheelData ?? (_wheelData = new[] { new WheelColliderData { wheelObj = transform, wheelTransform = transform, radius = wheelRadius, mass = 20f,
                    suspensionDistance = 0.3f, spring = 35000f, damper = 4500f, targetPosition = 0.5f, wheelDampingRate = 0.25f } });
            }
        }

        /// <summary>
        /// Always element 0 of wheelData, so a first read here also builds and caches the array.
        /// </summary>
        public WheelColliderData wheelColliderData { get { return wheelData[0]; } }
        public WheelDataSnapshot wheelColliderDataThreadSafe { get; set; }
        public float travel { get; set; }
    }
}
