/*
 * Drives a rigidbody through a scripted hop. BeginJump arms the tick delegate, the first Tick runs
 * StartJump to pick a target height and switch gravity off, and later ticks run JumpTick, which
 * sets the body's linear and angular velocity directly each step. The body first rises and rights
 * itself. Once the height smoother settles and the rotation smoother arrives, the body is pulled
 * downward and a collision-detection component is enabled, and a detected collision reports
 * elapsedTime to the update listeners. Steering calls add forward and turn speed during the hop,
 * and Deactivate returns to the idle tick.
 */
using System;
using System.Diagnostics;

using Simulation;
using UnityEngine;

internal class HoverJumpController
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<float> updateListeners;

	private Vector3 steerInput;

	private float forwardSpeed;

	private float turnSpeed;

	private float maxForwardSpeed;

	private float maxTurnSpeed;

	protected Vector3 centerOfMass;

	private bool uprightStarted;

	private bool isRising;

	protected Rigidbody body;

	private float jumpDuration;

	private float targetHeight;

	private VelocitySmoother velocitySmoother;

	private CameraSmoothing rotationSmoothing;

	protected float radius;

	protected float elapsedTime;

	private bool previousUseGravity;

	/// <summary>
	/// Counts the two arrivals still awaited, height settled and rotation reached; collision
	/// detection turns on when it reaches zero.
	/// </summary>
	private int pendingArrivals;

	private float riseDuration;

	private AlignmentRectifierCollisionDetection collisionDetection;

	private bool isIdle;

	/// <summary>
	/// Current per-tick step, one of IdleTick, StartJump or JumpTick; Tick only forwards to it.
	/// </summary>
	private Action<float> tickAction;

	private static Action<float> noOpListener;

	public HoverJumpController(Rigidbody rigidbody)
	{
		// The no-op delegate is shared by all instances and made on first construction, so
		// updateListeners starts non-null and OnCollisionDetected can invoke it with no
		// subscribers.
		bool needsListener = noOpListener == null;
		if (needsListener)
		{
			noOpListener = new Action<float>(NoOp);
		}
		updateListeners = noOpListener;
		isIdle = true;
		tickAction = new Action<float>(IdleTick);
		body = rigidbody;
		ComputeBounds();
		collisionDetection = body.gameObject.AddComponent<AlignmentRectifierCollisionDetection>();
	}

	protected HoverJumpController(Rigidbody rigidbody, Vector3[] points)
	{
		bool needsListener = noOpListener == null;
		if (needsListener)
		{
			noOpListener = new Action<float>(NoOp);
		}
		updateListeners = noOpListener;
		isIdle = true;
		tickAction = new Action<float>(IdleTick);
		body = rigidbody;
		// Here the centre and radius come from the first two points instead of from the body's
		// colliders.
		ComputeBounds(points);
		collisionDetection = body.gameObject.AddComponent<AlignmentRectifierCollisionDetection>();
	}

	public void AddUpdateListener(Action<float> listener)
	{
		Action<float> action = updateListeners;
		while (true)
		{
			Action<float> previous = action;
			// Lock-free add: combine onto the snapshot and swap only if the field still holds that
			// snapshot; if another thread changed it, retry with the returned value.
			action = System.Threading.Interlocked.CompareExchange<Action<float>>(ref updateListeners, (Action<float>)Delegate.Combine(previous, listener), action);
			bool flag = action == previous;
			if (flag)
			{
				break;
			}
		}
	}

	public void RemoveUpdateListener(Action<float> listener)
	{
		Action<float> action = updateListeners;
		while (true)
		{
			Action<float> previous = action;
			action = System.Threading.Interlocked.CompareExchange<Action<float>>(ref updateListeners, (Action<float>)Delegate.Remove(previous, listener), action);
			bool flag = action == previous;
			if (flag)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Only arms StartJump for the next Tick, so nothing moves until then; the speed limits use the
	/// radius found at construction.
	/// </summary>
	public void BeginJump(float duration)
	{
		jumpDuration = duration;
		ComputeSpeedLimits();
		tickAction = new Action<float>(StartJump);
		uprightStarted = false;
		isRising = true;
		isIdle = false;
	}

	public void AccumulateTime(float deltaTime)
	{
		elapsedTime += deltaTime;
	}

	public void Tick(float deltaTime)
	{
		tickAction(deltaTime);
	}

	public Vector3 GetCenterOfMass()
	{
		return centerOfMass;
	}

	public float GetRadius()
	{
		return radius;
	}

	public void ResetSteer()
	{
		steerInput = Vector3.zero;
	}

	/// <summary>
	/// Steering accumulates until ResetSteer, so opposite calls cancel and repeated calls scale the
	/// target speed.
	/// </summary>
	public void SteerForward()
	{
		steerInput += Vector3.forward;
	}

	public void SteerRight()
	{
		steerInput += Vector3.right;
	}

	public void SteerBack()
	{
		steerInput -= Vector3.forward;
	}

	public void SteerLeft()
	{
		steerInput -= Vector3.right;
	}

	private void ComputeSpeedLimits()
	{
		// Example: radius 1 and duration 2 give 1 unit/s forward and π/2 rad/s turning, a half
		// turn over the whole jump.
		maxForwardSpeed = 2f * radius / jumpDuration;
		maxTurnSpeed = 3.14159274f / jumpDuration;
	}

	private void ComputeBounds(Vector3[] points)
	{
		// Needs at least two points; the centre is their midpoint and the radius is half their
		// distance.
		Vector3 vector = (points[0] + points[1]) * 0.5f;
		radius = Vector3.Distance(vector, points[0]);
		centerOfMass = vector;
	}

	private void ComputeBounds()
	{
		Collider[] componentsInChildren = body.GetComponentsInChildren<Collider>();
		bool hasColliders = componentsInChildren.Length > 0;
		if (hasColliders)
		{
			Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Collider collider = componentsInChildren[i];
				// Colliders on LayerIndex19 don't count toward the bounds.
				bool isCounted = collider.gameObject.layer != PhysicsLayers.LayerIndex19;
				if (isCounted)
				{
					// The first counted collider replaces the empty bounds instead of being
					// encapsulated, so the world origin isn't pulled into the box.
					bool hasSize = bounds.size.sqrMagnitude > 0f;
					if (hasSize)
					{
						bounds.Encapsulate(collider.bounds);
					}
					else
					{
						bounds = collider.bounds;
					}
				}
			}
			// The radius is the half-diagonal of the box, and the centre is stored in body-local
			// space so it follows the body later.
			radius = (bounds.center - bounds.min).magnitude;
			centerOfMass = body.transform.InverseTransformPoint(bounds.center);
		}
		else
		{
			centerOfMass = Vector3.zero;
			radius = 0f;
		}
	}

	private void StartJump(float deltaTime)
	{
		Vector3 vector = body.transform.TransformPoint(centerOfMass);
		// The default target is 1.05 radii above the centre; an upward sphere cast of up to 10
		// radii against LayerIndex13 lowers it to where the sphere would touch.
		Vector3 vector2 = vector + Vector3.up * (radius * 1.05f);
		RaycastHit raycastHit;
		bool hitAbove = Physics.SphereCast(vector, radius, Vector3.up, out raycastHit, 10f * radius, 1 << PhysicsLayers.LayerIndex13);
		if (hitAbove)
		{
			Vector3 hitPoint = vector + Vector3.up * raycastHit.distance;
			bool isLower = hitPoint.y < vector2.y;
			if (isLower)
			{
				vector2 = hitPoint;
			}
		}
		riseDuration = jumpDuration * 0.5f;
		Vector3 vector3 = vector - vector2;
		// Example: radius 1, no hit and duration 3 give a rise time of 1.5, so the speed is 1.05 /
		// (1.5 - 0.5) = 1.05 units/s.
		float num = vector3.magnitude / (riseDuration - 0.5f);
		// The smoother is created once and reused across jumps; only its max speed is refreshed.
		bool needsSmoother = velocitySmoother == null;
		if (needsSmoother)
		{
			velocitySmoother = new VelocitySmoother(num, 0.25f, deltaTime);
		}
		velocitySmoother.SetMaxSpeed(num);
		targetHeight = vector2.y;
		velocitySmoother.SetLastTarget(vector2);
		velocitySmoother.AddSettledCallback(new Action(OnHeightReached));
		// The up axis is the current one, so the angle is zero and the floor of π/4 rad/s applies
		// until StartUprighting retargets it.
		SetupRotationSmoothing(body.transform.up, deltaTime, jumpDuration * 0.25f);
		elapsedTime = 0f;
		// Gravity is saved so Deactivate can restore it.
		previousUseGravity = body.useGravity;
		body.useGravity = false;
		pendingArrivals = 2;
		// Runs the first jump step now so this tick isn't lost.
		JumpTick(deltaTime);
		tickAction = new Action<float>(JumpTick);
	}

	private void IdleTick(float deltaTime)
	{
	}

	private Vector3 ComputeForwardVelocity(float deltaTime)
	{
		float targetSpeed = steerInput.z * maxForwardSpeed;
		float value = velocitySmoother.GetDecayRate();
		// Exponential blend toward steer times max speed: with rate 4 and dt 0.02, each tick
		// closes 8% of the gap.
		forwardSpeed = forwardSpeed * (1f - value * deltaTime) + targetSpeed * value * deltaTime;
		return body.transform.forward * forwardSpeed;
	}

	private Vector3 ComputeTurnVelocity(float deltaTime)
	{
		float targetSpeed = steerInput.x * maxTurnSpeed;
		float value = velocitySmoother.GetDecayRate();
		turnSpeed = turnSpeed * (1f - value * deltaTime) + targetSpeed * value * deltaTime;
		return body.transform.up * turnSpeed;
	}

	private void JumpTick(float deltaTime)
	{
		Vector3 vector = Vector3.zero;
		Vector3 torque = Vector3.zero;
		Vector3 position = body.transform.TransformPoint(centerOfMass);
		bool rising = isRising;
		if (rising)
		{
			bool notUpright = !uprightStarted;
			if (notUpright)
			{
				// Uprighting starts once the sphere no longer overlaps HoverMask, or when
				// elapsedTime passes the rise time; only AccumulateTime advances elapsedTime.
				bool leftGround = !Physics.CheckSphere(position, radius, PhysicsLayers.HoverMask);
				if (leftGround)
				{
					uprightStarted = true;
					StartUprighting(Vector3.up);
				}
				else
				{
					bool timedOut = elapsedTime > riseDuration;
					if (timedOut)
					{
						uprightStarted = true;
						StartUprighting(Vector3.up);
					}
				}
			}
			// The current x and z are kept so the smoother drives only height.
			Vector3 heightTarget = new Vector3(position.x, targetHeight, position.z);
			velocitySmoother.SetLastTarget(heightTarget);
			vector = velocitySmoother.GetVelocity(position);
		}
		else
		{
			// After both arrivals, a target 10 radii below pulls the body down.
			velocitySmoother.SetLastTarget(position - Vector3.up * (radius * 10f));
			vector = velocitySmoother.GetVelocity(position);
		}
		torque = rotationSmoothing.ComputeDamping(body.transform.up, body.transform.forward);
		Vector3 velocity = body.velocity;
		// Horizontal velocity is dropped before the vertical smoothing; forward motion is added
		// separately with its y removed.
		velocity.x = 0f;
		velocity.z = 0f;
		vector = velocitySmoother.Smooth(vector, velocity, deltaTime);
		Vector3 vector2 = ComputeForwardVelocity(deltaTime);
		vector2.y = 0f;
		vector += vector2;
		// Spin about the body's up axis is removed so the smoother corrects only tilt; yaw comes
		// from the turn speed.
		Vector3 angularVelocity = body.angularVelocity - body.transform.up * Vector3.Dot(body.angularVelocity, body.transform.up);
		torque = rotationSmoothing.Smooth(torque, angularVelocity, deltaTime);
		torque += ComputeTurnVelocity(deltaTime);
		// VelocityChange with target minus current sets the velocities to the targets outright,
		// ignoring mass.
		body.AddForce(vector - body.velocity, ForceMode.VelocityChange);
		body.AddTorque(torque - body.angularVelocity, ForceMode.VelocityChange);
	}

	private void SetupRotationSmoothing(Vector3 targetUp, float deltaTime, float duration)
	{
		float num = Vector3.Angle(body.transform.up, targetUp);
		num = num * 3.14159274f / 180f;
		// The angle is turned from degrees to radians and divided by duration, with a floor of π/4
		// rad/s: 30° over 0.5 s gives about 1.05 rad/s.
		float num2 = Mathf.Max(num / duration, 0.785398185f);
		bool needsSmoothing = rotationSmoothing == null;
		if (needsSmoothing)
		{
			rotationSmoothing = new CameraSmoothing(num2, 0.25f, deltaTime);
		}
		rotationSmoothing.SetMaxSpeed(num2);
		rotationSmoothing.SetUpAxis(targetUp);
	}

	private void StartUprighting(Vector3 targetUp)
	{
		// Time left is three quarters of the jump minus elapsed time minus 0.5, at least 0.25.
		// With duration 4 and elapsed 1 that is 1.5 s, so 90° needs about 1.05 rad/s.
		float num = jumpDuration * 0.75f - elapsedTime - 0.5f;
		num = Mathf.Max(num, 0.25f);
		float num2 = Vector3.Angle(body.transform.up, targetUp);
		num2 = num2 * 3.14159274f / 180f;
		float number = num2 / num;
		rotationSmoothing.SetUpAxis(Vector3.up);
		rotationSmoothing.SetMaxSpeed(number);
		rotationSmoothing.SetUpAxis(targetUp);
		rotationSmoothing.AddArrivedListener(new Action(OnRotationReached));
	}

	private void OnHeightReached()
	{
		velocitySmoother.RemoveSettledCallback(new Action(OnHeightReached));
		pendingArrivals--;
		bool allArrived = pendingArrivals == 0;
		if (allArrived)
		{
			EnableCollisionDetection();
		}
		else
		{
			// If height settles first, uprighting is started here so the rotation listener that
			// supplies the second arrival gets registered.
			bool notUpright = !uprightStarted;
			if (notUpright)
			{
				uprightStarted = true;
				StartUprighting(Vector3.up);
			}
		}
	}

	private void OnRotationReached()
	{
		rotationSmoothing.RemoveArrivedListener(new Action(OnRotationReached));
		pendingArrivals--;
		bool allArrived = pendingArrivals == 0;
		if (allArrived)
		{
			EnableCollisionDetection();
		}
	}

	private void EnableCollisionDetection()
	{
		isRising = false;
		collisionDetection.enabled = true;
		collisionDetection.OnCollisionDetected += OnCollisionDetected;
	}

	public bool IsIdle()
	{
		return isIdle;
	}

	public virtual void Deactivate()
	{
		collisionDetection.enabled = false;
		collisionDetection.OnCollisionDetected -= OnCollisionDetected;
		// Delegates compare by target and method, so this is true only after StartJump has run and
		// disabled gravity; a jump armed but never ticked leaves gravity untouched.
		bool jumpStarted = tickAction == new Action<float>(JumpTick);
		tickAction = new Action<float>(IdleTick);
		if (jumpStarted)
		{
			body.useGravity = previousUseGravity;
		}
		isIdle = true;
	}

	protected virtual void OnCollisionDetected()
	{
		updateListeners(elapsedTime);
	}

	private static void NoOp(float elapsed)
	{
	}
}
