/*
 * Drives tracked vehicles by turning per-machine input into forces on each track part. Parts are
 * grouped by machine id. Adding, removing or disabling a part sets the machine's omp first flag,
 * so the next tick re-averages part stats into oml, omm, omn and omo. Each physics tick refreshes
 * grounded state and recalculates if flagged. When the machine is on screen with a grounded part,
 * the tick derives input, updates turning and stopped state, then applies throttle before
 * steering. Forces accumulate on each part's pending fields rather than being applied here.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class VehiclePhysicsEngine2 : SingleNodeEngine<EntityNode4>, IPhysicallyTickable, IQueryableNodeEngine, ITickableBase, IEngine
{
	[Inject]
	internal CameraAlignmentTracker GameConfig
	{
		private get
		{
			return this.cameraTracker;
		}


		set
		{
			this.cameraTracker = value;
		}
	}


	private IEngineNodeDB GetNodesDB()
	{
		return this.nodesDatabase;
	}


	public IEngineNodeDB nodesDB
	{
		set
		{
			this.nodesDatabase = value;
		}
	}


	/// <summary>
	/// The part list is created with the machine's first part; flagging the machine makes the next
	/// tick re-average stats including this part.
	/// </summary>
	protected override void Add(EntityNode4 node)
	{
		int machineId = node.weaponConfig.GetMachineId();
		if (!this.partsByMachine.ContainsKey(node.weaponConfig.GetMachineId()))
		{
			this.partsByMachine[machineId] = new FasterList<EntityNode4>();
		}
		this.partsByMachine[machineId].Add(node);
		int dirtyId = machineId;
		this.MarkDirty(dirtyId);
		node.ammoData.isPartDisabled.NotifyOnValueSet(new Action<int, bool>(this.OnPartDisabledChanged));
	}


	/// <summary>
	/// UnorderedRemove does not keep list order; an emptied list is dropped, so later lookups for
	/// that machine fail and its helpers do nothing.
	/// </summary>
	protected override void Remove(EntityNode4 node)
	{
		int machineId = node.weaponConfig.GetMachineId();
		if (this.partsByMachine.ContainsKey(node.weaponConfig.GetMachineId()))
		{
			this.partsByMachine[machineId].UnorderedRemove(node);
			if (this.partsByMachine[machineId].Count == 0)
			{
				this.partsByMachine.Remove(machineId);
			}
		}
		int dirtyId = machineId;
		this.MarkDirty(dirtyId);
		node.ammoData.isPartDisabled.StopNotify(new Action<int, bool>(this.OnPartDisabledChanged));
	}


	/// <summary>
	/// Parts no longer in the nodes database are ignored; otherwise the part's machine is flagged
	/// for recalculation.
	/// </summary>
	private void OnPartDisabledChanged(int nodeId, bool disabled)
	{
		EntityNode4 node;
		if (this.GetNodesDB().TryQueryNode<EntityNode4>(nodeId, out node))
		{
			int machineId = node.weaponConfig.GetMachineId();
			this.MarkDirty(machineId);
		}
	}


	/// <summary>
	/// Order matters: grounded count and max speed feed the movement gate and stopping logic,
	/// turning state may zero input before stopped state reads it, and stopped state picks the
	/// throttle branch.
	/// </summary>
	public void PhysicsTick(float deltaTime)
	{
		FasterReadOnlyListCast<INode, TankTrackMachineNode> machines = this.GetNodesDB().QueryNodes<TankTrackMachineNode>();
		for (int i = 0; i < machines.Count; i++)
		{
			TankTrackMachineNode machine = machines[i];
			this.UpdateGroundedState(machine);
			if (machine.omp.GetFirstFlag())
			{
				this.RecalculateStats(machine);
			}
			if (!machine.omv.offScreen && machine.omq.GetMaxCount() > 0)
			{
				Vector3 input = this.ComputeInput(machine);
				this.UpdateTurningState(machine, ref input);
				this.UpdateStoppedState(machine, input);
				this.ApplyMovement(machine, input);
			}
		}
	}


	/// <summary>
	/// The vector starts as omu's mass, drag and angular drag; later steps read x as throttle and y
	/// as turn, and only a local player under camera control gets y replaced.
	/// </summary>
	private Vector3 ComputeInput(TankTrackMachineNode machine)
	{
		Vector3 result = new Vector3(machine.omu.GetMass(), machine.omu.GetDrag(), machine.omu.GetAngularDrag());
		if (this.GameConfig.IsCameraControl() && machine.omg.IsLocalPlayer())
		{
			result.y = this.ComputeTurnOnSpot(result, machine.omt.GetCameraAngle(), machine.omj.movingBackwards);
		}
		return result;
	}


	private void MarkDirty(int machineId)
	{
		TankTrackMachineNode machine;
		if (this.GetNodesDB().TryQueryNode<TankTrackMachineNode>(machineId, out machine))
		{
			machine.omp.SetFirstFlag(true);
		}
	}


	/// <summary>
	/// Only non-disabled parts are averaged, e.g. active accelerations 10 and 20 store 15; with no
	/// list or an empty one nothing is written and the flag stays set, so the recalculation is
	/// retried every tick.
	/// </summary>
	private void RecalculateStats(TankTrackMachineNode machine)
	{
		FasterList<EntityNode4> parts;
		if (this.partsByMachine.TryGetValue(machine.ID, out parts) && parts.Count > 0)
		{
			float acceleration = 0f;
			float turnAcceleration = 0f;
			float maxTurnRateMoving = 0f;
			float maxTurnRateStopped = 0f;
			float activeCount = 0f;
			for (int i = 0; i < parts.Count; i++)
			{
				EntityNode4 part = parts[i];
				if (!part.ammoData.disabled)
				{
					turnAcceleration += part.movementState.turnAcceleration;
					maxTurnRateMoving += part.turnRateSettings.maxTurnRateMoving;
					maxTurnRateStopped += part.Animation.maxTurnRateStopped;
					acceleration += part.movementSettings.acceleration;
					activeCount += 1f;
				}
			}
			// When every part is disabled, activeCount is 0 and inverseCount is 0, so the
			// stored stats become 0.
			float inverseCount = (activeCount > 0f) ? (1f / activeCount) : 0f;
			machine.oml.SetAcceleration(acceleration * inverseCount);
			machine.omm.SetScalar(turnAcceleration * inverseCount);
			machine.omn.SetTurnRate(maxTurnRateMoving * inverseCount);
			machine.omo.SetAmount(maxTurnRateStopped * inverseCount);
			machine.omp.SetFirstFlag(false);
		}
	}


	/// <summary>
	/// Speed is the velocity's local z. With turn input a speed under 1 counts as stopped,
	/// otherwise under 0.2, and throttle must be under 0.01; e.g. 0.5 is stopped while turning but
	/// not going straight. Parts update only when the state changes.
	/// </summary>
	private void UpdateStoppedState(TankTrackMachineNode machine, Vector3 input)
	{
		Rigidbody rb = machine.omh.rb;
		Quaternion inverseRotation = Quaternion.Inverse(rb.rotation);
		FasterList<EntityNode4> parts;
		float forwardSpeed = (inverseRotation * rb.velocity).z;
		float absForwardSpeed = Mathf.Abs(forwardSpeed);
		bool stopped = false;
		if (Mathf.Abs(input.y) > 0f)
		{
			stopped = (absForwardSpeed < 1f && Mathf.Abs(input.x) < 0.01f);
		}
		else
		{
			stopped = (absForwardSpeed < 0.2f && Mathf.Abs(input.x) < 0.01f);
		}
		if (stopped != machine.omi.stopped)
		{
			machine.omi.stopped = stopped;
			if (this.partsByMachine.TryGetValue(machine.ID, out parts))
			{
				for (int i = 0; i < parts.Count; i++)
				{
					parts[i].Vision.stopped = stopped;
				}
			}
		}
		bool reversing = false;
		if (!machine.omi.stopped)
		{
			reversing = (forwardSpeed < 0f);
		}
		machine.omj.movingBackwards = reversing;
	}


	/// <summary>
	/// A camera angle beyond 75 degrees either way zeroes x and z, so the machine pivots with no
	/// throttle.
	/// </summary>
	private void UpdateTurningState(TankTrackMachineNode machine, ref Vector3 input)
	{
		bool turning = false;
		if (Mathf.Abs(machine.omt.GetCameraAngle()) > 75f)
		{
			input.x = (input.z = 0f);
			turning = true;
		}
		machine.omw.turning = turning;
		FasterList<EntityNode4> parts;
		if (this.partsByMachine.TryGetValue(machine.ID, out parts))
		{
			for (int i = 0; i < parts.Count; i++)
			{
				parts[i].Lifetime.turning = turning;
			}
		}
	}


	/// <summary>
	/// Returns plus or minus 1 only past a 5 degree dead zone and when on-spot turning is enabled
	/// or x or z is nonzero; e.g. angle -30 gives 1, or -1 while reversing.
	/// </summary>
	private float ComputeTurnOnSpot(Vector3 input, float angle, bool reversed)
	{
		float turn = 0f;
		bool canTurn = this.GameConfig.TracksTurnOnSpot() || (Mathf.Abs(input.x) > 0f || Mathf.Abs(input.z) > 0f);
		if (Mathf.Abs(angle) > 5f && canTurn)
		{
			if (angle < 0f)
			{
				turn = 1f;
			}
			else if (angle > 0f)
			{
				turn = -1f;
			}
			if (reversed)
			{
				turn *= -1f;
			}
		}
		return turn;
	}


	/// <summary>
	/// Throttle comes first because SplitPartsBySide builds the driving side's torque from the
	/// pendingForce just added.
	/// </summary>
	private void ApplyMovement(TankTrackMachineNode machine, Vector3 input)
	{
		this.ApplyThrottle(machine, input);
		this.ApplySteering(machine, input.y);
	}


	/// <summary>
	/// maxSpeed comes from the last grounded part in list order, not the largest; with none
	/// grounded both become 0, which skips movement in PhysicsTick.
	/// </summary>
	private void UpdateGroundedState(TankTrackMachineNode machine)
	{
		int groundedCount = 0;
		float maxSpeed = 0f;
		FasterList<EntityNode4> parts;
		if (this.partsByMachine.TryGetValue(machine.ID, out parts))
		{
			for (int i = 0; i < parts.Count; i++)
			{
				if (parts[i].Stats.grounded)
				{
					groundedCount++;
					maxSpeed = parts[i].maxSpeedSettings.maxSpeed;
				}
			}
		}
		machine.omq.SetMaxCount(groundedCount);
		machine.omk.maxSpeed = maxSpeed;
	}


	private void ApplyThrottle(TankTrackMachineNode machine, Vector3 input)
	{
		if (Mathf.Abs(input.x) > 0.01f)
		{
			this.ApplyDriveForce(machine, input.x);
		}
		else if (!machine.omi.stopped)
		{
			this.ApplyBrakeForce(machine, input.y);
		}
		else
		{
			this.ApplyStoppingVelocity(machine);
		}
	}


	private void ApplySteering(TankTrackMachineNode machine, float turn)
	{
		if (Mathf.Abs(turn) > 0.01f)
		{
			this.ApplyTurn(machine, turn);
		}
		else
		{
			this.DampRotation(machine);
		}
	}


	/// <summary>
	/// Each part gets the full force, not a share: mass 1000, acceleration 2 and throttle 1 add
	/// 2000 along forward to every part.
	/// </summary>
	private void ApplyDriveForce(TankTrackMachineNode machine, float throttle)
	{
		FasterList<EntityNode4> parts;
		if (this.partsByMachine.TryGetValue(machine.ID, out parts))
		{
			Rigidbody rb = machine.omh.rb;
			Transform transform = rb.transform;
			float driveStrength = rb.mass * machine.oml.GetAcceleration();
			for (int i = 0; i < parts.Count; i++)
			{
				EntityNode4 part = parts[i];
				Vector3 force = transform.forward * (driveStrength * throttle);
				part.Skills.pendingForce += force;
				Debug.DrawLine(part.Ai.forcePoint, part.Ai.forcePoint + force, Color.green);
			}
		}
	}


	/// <summary>
	/// The change is divided by grounded count but added to every part; velocity (0,0,3) with 3
	/// grounded adds (0,0,-1) to each.
	/// </summary>
	private void ApplyStoppingVelocity(TankTrackMachineNode machine)
	{
		FasterList<EntityNode4> parts;
		if (this.partsByMachine.TryGetValue(machine.ID, out parts))
		{
			Rigidbody rb = machine.omh.rb;
			int groundedCount = machine.omq.GetMaxCount();
			if (groundedCount > 0)
			{
				Vector3 velocityChange = -rb.velocity / (float)groundedCount;
				for (int i = 0; i < parts.Count; i++)
				{
					parts[i].Skills.pendingVelocityChangeForce += velocityChange;
				}
			}
		}
	}


	/// <summary>
	/// Braking opposes forward motion, scaled by speed over maxSpeed: speed 5 of 10 gives half of
	/// mass times acceleration. A per-part gravity term along the brake direction is removed. While
	/// turning, only parts on the side matching the turn sign brake.
	/// </summary>
	private void ApplyBrakeForce(TankTrackMachineNode machine, float turn)
	{
		FasterList<EntityNode4> parts;
		if (this.partsByMachine.TryGetValue(machine.ID, out parts))
		{
			Rigidbody rb = machine.omh.rb;
			Transform transform = rb.transform;
			float forwardSpeed = Vector3.Dot(rb.velocity, transform.forward);
			float maxSpeed = machine.omk.maxSpeed;
			float speedRatio = Mathf.Clamp01(Mathf.Abs(forwardSpeed) / maxSpeed);
			Vector3 brakeDirection = transform.forward * -Mathf.Sign(forwardSpeed);
			float brakeStrength = rb.mass * machine.oml.GetAcceleration();
			float brakeMagnitude = brakeStrength * speedRatio;
			Vector3 force = brakeDirection * brakeMagnitude;
			float gravityAlongDirection = Vector3.Dot(brakeDirection, Physics.gravity);
			Vector3 gravityCompensation = brakeDirection * gravityAlongDirection;
			gravityCompensation *= rb.mass * -1f;
			gravityCompensation /= (float)parts.Count;
			force += gravityCompensation;
			for (int i = 0; i < parts.Count; i++)
			{
				EntityNode4 part = parts[i];
				MachineSide machineSide = part.Equipment.machineSide;
				if (Mathf.Abs(turn) < 0.01f || (turn < 0f && machineSide == MachineSide.Right) || (turn > 0f && machineSide == MachineSide.Left))
				{
					part.Skills.pendingForce += force;
					Debug.DrawLine(part.Ai.forcePoint, part.Ai.forcePoint + force, Color.red);
				}
			}
		}
	}


	/// <summary>
	/// The cap blends moving and stopped rates by slowness: 30 and 90 degrees per second at half
	/// max speed give 60, about 1.047 radians. Turn forces apply only below that yaw speed; ground
	/// alignment runs whenever a part is grounded.
	/// </summary>
	private void ApplyTurn(TankTrackMachineNode machine, float turn)
	{
		if (Mathf.Abs(turn) > 0.01f)
		{
			FasterList<EntityNode4> parts;
			if (this.partsByMachine.TryGetValue(machine.ID, out parts))
			{
				Rigidbody rb = machine.omh.rb;
				Transform transform = rb.transform;
				float turnRateMoving = machine.omn.GetTurnRate();
				float turnRateStopped = machine.omo.GetAmount();
				float maxSpeed = machine.omk.maxSpeed;
				float slowness = 1f - Mathf.Clamp01(rb.velocity.magnitude / maxSpeed);
				float yawSpeed = Vector3.Dot(rb.angularVelocity, transform.up);
				float rateRange = turnRateStopped - turnRateMoving;
				float maxTurnRate = turnRateMoving + rateRange * slowness;
				float maxTurnRateRadians = maxTurnRate * 0.017453292f;
				if (Mathf.Abs(yawSpeed) < maxTurnRateRadians)
				{
					this.ApplyTurnAcceleration(machine, turn);
					this.SplitPartsBySide(turn, parts, machine);
					this.ApplyBalancingForces(machine);
				}
				if (machine.omq.GetMaxCount() > 0)
				{
					this.ApplyGroundAlignment(machine);
				}
			}
		}
	}


	/// <summary>
	/// The ground's down direction is projected off the forward axis so only roll tilt is measured;
	/// beyond 3 degrees the roll spin is removed as a velocity change.
	/// </summary>
	private void ApplyGroundAlignment(TankTrackMachineNode machine)
	{
		Rigidbody rb = machine.omh.rb;
		RaycastHit hit;
		bool hitGround = Physics.Raycast(rb.worldCenterOfMass, Vector3.down, out hit, 2f, PhysicsLayers.HoverMask);
		if (hitGround)
		{
			Vector3 groundDown = -hit.normal;
			groundDown = Vector3.ProjectOnPlane(groundDown, rb.transform.forward);
			float angle = Vector3.Angle(groundDown, -rb.transform.up);
			if (angle > 3f)
			{
				float rollSpeed = Vector3.Dot(rb.angularVelocity, rb.transform.forward);
				Vector3 rollVelocity = rb.transform.forward * rollSpeed;
				rb.AddTorque(-rollVelocity, ForceMode.VelocityChange);
			}
		}
	}


	/// <summary>
	/// The yaw part of target minus driving-side torque is halved and split per part on each side.
	/// An empty side's non-finite share goes unused, since its loop has no parts. Unless moving
	/// backwards, driving parts push backward and opposite parts forward.
	/// </summary>
	private void ApplyBalancingForces(TankTrackMachineNode machine)
	{
		Rigidbody rb = machine.omh.rb;
		Transform transform = rb.transform;
		Vector3 torqueDifference = machine.omr.GetTarget() - machine.oms.GetVector();
		float yawTorque = Vector3.Dot(transform.transform.up, torqueDifference);
		yawTorque *= 0.5f;
		float oppositeShare = yawTorque / (float)this.oppositeParts.Count;
		float drivingShare = yawTorque / (float)this.drivingParts.Count;
		this.ApplySideForces(machine, this.drivingParts, drivingShare, machine.omj.movingBackwards);
		this.ApplySideForces(machine, this.oppositeParts, oppositeShare, !machine.omj.movingBackwards);
	}


	/// <summary>
	/// The factor never exceeds 1: a distance of 4 gives 0.25, while 0.5 stays 0.5.
	/// </summary>
	private void ApplySideForces(TankTrackMachineNode machine, FasterList<EntityNode4> parts, float share, bool forward)
	{
		for (int i = 0; i < parts.Count; i++)
		{
			EntityNode4 part = parts[i];
			float factor = part.centreOfMassDistance.distance;
			if (part.centreOfMassDistance.distance > 1f)
			{
				factor = 1f / part.centreOfMassDistance.distance;
			}
			float magnitude = share * factor;
			Vector3 direction = machine.omh.rb.transform.forward;
			if (!forward)
			{
				direction *= -1f;
			}
			Vector3 force = direction * Mathf.Abs(magnitude);
			part.Skills.pendingForce += force;
			Debug.DrawLine(part.Ai.forcePoint, part.Ai.forcePoint + force, Color.cyan);
		}
	}


	private void ApplyTurnAcceleration(TankTrackMachineNode machine, float turn)
	{
		float angularAcceleration = -turn * machine.omm.GetScalar() * 0.017453292f;
		this.SetTargetTorque(machine, angularAcceleration);
	}


	private void ApplyCounterRotation(TankTrackMachineNode machine, float yawSpeed)
	{
		float angularAcceleration = -yawSpeed;
		this.SetTargetTorque(machine, angularAcceleration);
	}


	/// <summary>
	/// The desired angular change about up is taken into the inertia tensor's principal frame,
	/// scaled and rotated back, giving a torque stored as the target, not applied.
	/// </summary>
	private void SetTargetTorque(TankTrackMachineNode machine, float angularAcceleration)
	{
		Rigidbody rb = machine.omh.rb;
		Transform transform = rb.transform;
		Vector3 angularChange = transform.up * angularAcceleration;
		Quaternion inertiaRotation = transform.rotation * rb.inertiaTensorRotation;
		Vector3 torque = inertiaRotation * Vector3.Scale(rb.inertiaTensor, Quaternion.Inverse(inertiaRotation) * angularChange);
		machine.omr.SetTarget(torque);
	}


	/// <summary>
	/// Disabled parts are skipped and a zero turn assigns none. Parts on the side matching the turn
	/// sign become driving parts and add their pendingForce torque to oms. The reused lists are
	/// cleared first.
	/// </summary>
	private void SplitPartsBySide(float turn, FasterList<EntityNode4> parts, TankTrackMachineNode machine)
	{
		Vector3 centerOfMass = machine.omh.rb.worldCenterOfMass;
		Vector3 torque = Vector3.zero;
		this.drivingParts.FastClear();
		this.oppositeParts.FastClear();
		for (int i = 0; i < parts.Count; i++)
		{
			EntityNode4 part = parts[i];
			if (!part.ammoData.disabled)
			{
				MachineSide machineSide = part.Equipment.machineSide;
				if ((turn < 0f && machineSide == MachineSide.Right) || (turn > 0f && machineSide == MachineSide.Left))
				{
					torque += Vector3.Cross(centerOfMass - part.Movement.Transform.position, part.Skills.pendingForce);
					this.drivingParts.Add(part);
				}
				else if ((turn > 0f && machineSide == MachineSide.Right) || (turn < 0f && machineSide == MachineSide.Left))
				{
					this.oppositeParts.Add(part);
				}
			}
		}
		machine.oms.SetVector(torque);
	}


	/// <summary>
	/// 0.08726646 radians is 5 degrees; above it, sides are split as if turning against the spin.
	/// </summary>
	private void DampRotation(TankTrackMachineNode machine)
	{
		Rigidbody rb = machine.omh.rb;
		Transform transform = rb.transform;
		float yawSpeed = Vector3.Dot(rb.angularVelocity, transform.up);
		float currentYaw = yawSpeed;
		FasterList<EntityNode4> parts;
		if (Mathf.Abs(currentYaw) > 0.08726646f && this.partsByMachine.TryGetValue(machine.ID, out parts))
		{
			this.ApplyCounterRotation(machine, currentYaw);
			float turn = -Mathf.Sign(currentYaw);
			this.SplitPartsBySide(turn, parts, machine);
			this.ApplyBalancingForces(machine);
		}
	}


	private CameraAlignmentTracker cameraTracker;

	private IEngineNodeDB nodesDatabase;

	private Dictionary<int, FasterList<EntityNode4>> partsByMachine = new Dictionary<int, FasterList<EntityNode4>>(20);

	/// <summary>
	/// Scratch list rewritten by SplitPartsBySide and read right after by ApplyBalancingForces.
	/// </summary>
	private FasterList<EntityNode4> drivingParts = new FasterList<EntityNode4>(5);

	private FasterList<EntityNode4> oppositeParts = new FasterList<EntityNode4>(5);
}
