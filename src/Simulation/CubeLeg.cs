using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// A leg cube: its leg's state, the graphics that move its foot, the leg's settings of length,
	/// reach, speed and step, the movement data for a light and a heavy machine, and its tier. The
	/// leg's position and directions are read from its transform once a frame, by
	/// UpdateCachedValues, so the controllers can read them without asking the transform again.
	/// </summary>
	internal sealed class CubeLeg : MonoBehaviour, MovementData2
	{
		public CubeFaceTracker legData;
		public MovementState3 legGraphics = new MovementState3();
		public LegBlender movement;
		public Behaviour ik;

		public LegMovementData lightLegMovement;
		public LegMovementData heavyLegMovement;
		public float lightLegMass;
		public float heavyLegMass;

		public float maxLegLength;
		public float maxSpeed;
		public float validLegRadius;
		public float footOffsetToLegBase;
		public float animationHeight;
		public float animationTimeFastStep;
		public float animationTimeSlowStep;
		public AnimationCurve footHeightCurve;
		public AnimationCurve footMovementCurve;
		public Vector3 retractedPosition;
		public int tier;
		/// <summary>
		/// How long an input must be held before the leg acts on it.
		/// </summary>
		public float holdDuration;

		public bool isHidden;
		public bool wasHidden;
		public Vector3 footPosition;
		public Vector3 exactFootPosition;
		/// <summary>
		/// The direction, in the leg's own space, that the body sways in while the leg is in the air.
		/// </summary>
		public Vector3 swaggerDirection;
		/// <summary>
		/// How strongly the leg holds the body still when it stops.
		/// </summary>
		public float stoppedVelocityScale;

		/// <summary>
		/// The machine's body that the leg holds up.
		/// </summary>
		public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }

		public Transform T { get; private set; }
		public Vector3 position { get; private set; }
		public Vector3 forward { get; private set; }
		public Vector3 up { get; private set; }
		public Vector3 down { get; private set; }
		public Vector3 back { get; private set; }
		public Vector3 left { get; private set; }
		public Vector3 right { get; private set; }
		/// <summary>
		/// Where the leg's force acts on the machine.
		/// </summary>
		public Vector3 forcePoint { get; private set; }

		void Awake()
		{
			T = transform;
			legData = new CubeFaceTracker(T, holdDuration);
			movement = new LegBlender(this);
		}

		public void UpdateCachedValues()
		{
			if (T == null)
			{
				T = transform;
			}
			position = T.position;
			forward = T.forward;
			up = T.up;
			down = -T.up;
			back = -T.forward;
			left = -T.right;
			right = T.right;
			forcePoint = position;
		}

		/// <summary>
		/// The leg pushes at its own place, at the height of the machine's centre of mass, so its
		/// force does not tip the machine.
		/// </summary>
		public void UpdateForcePoint(Vector3 centerOfMass)
		{
			forcePoint = new Vector3(position.x, centerOfMass.y, position.z);
		}
	}
}
