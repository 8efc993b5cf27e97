using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// A mech leg cube: its leg's state, the graphics that move its foot, its movement data and
	/// effects, the leg's settings of reach, stride, speed and step, the curves of the foot's lift
	/// and the positions the foot draws back to while jumping and falling. The leg's position and
	/// directions are read from its transform once a frame, by UpdateCachedValues.
	/// </summary>
	internal sealed class CubeMechLeg : MonoBehaviour, MovementData2
	{
		/// <summary>
		/// The effects of the leg; atzg is set while the leg plays its fall effect.
		/// </summary>
		public sealed class LegEffects
		{
			public bool atzg;
		}

		public LegData legData = new LegData();
		public MovementState legGraphics = new MovementState();
		public LegMovementData legMovement;
		public LegEffects legEffects = new LegEffects();
		public Behaviour ik;
		public Transform actualFootTransform;

		public float maxSpeed;
		public float validLegRadius;
		public float percentageOfStrideLength;
		public float animationHeight;
		public float runningAnimationHeight;
		public float animationTimeFastStep;
		public float animationTimeSlowStep;
		public AnimationCurve footHeightCurve;
		public AnimationCurve footHeightCurve2;
		public AnimationCurve footMovementCurve;
		public Vector3 jumpingRetractedPosition;
		public Vector3 fallingRetractedPosition;
		public Transform longJumpingRetractedPositionTransform;
		public Transform longJumpingFallingRetractedPositionTransform;
		public int tier;

		public bool isHidden;
		public bool wasHidden;
		public Vector3 footPosition;
		public Vector3 hipDirection;

		/// <summary>
		/// The machine's body that the leg holds up.
		/// </summary>
		public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }

		public Transform T { get; private set; }
		public Vector3 position { get; private set; }
		public Vector3 forward { get; private set; }
		public Vector3 right { get; private set; }
		public Vector3 up { get; private set; }

		void Awake()
		{
			T = transform;
		}

		public void UpdateCachedValues()
		{
			if (T == null)
			{
				T = transform;
			}
			position = T.position;
			forward = T.forward;
			right = T.right;
			up = T.up;
		}
	}
}
