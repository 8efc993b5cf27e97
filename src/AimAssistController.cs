/*
 * Moves a list of rigidbodies along a smoothed, extrapolated path built from the three newest
 * physics snapshots in a ring buffer. Each AdvanceTime call first reads the latest snapshots. It
 * then extrapolates a velocity through a three-point interpolation, bends it away from walkable
 * geometry with a raycast, and eases an evaluator pose toward the extrapolated pose. Every body in
 * the list is then placed so its center of mass sits at that evaluator pose, and the weapon aim
 * point is eased toward the newest snapshot's anchor value. The first body seeds the starting pose
 * at construction and after RequestReset, so the list must not be empty.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.DataStructures;
using UnityEngine;

internal sealed class AimAssistController : EntityRecord
{
	/// <summary>
	/// The player's cubes are used here only to size segmentLength, and the first segment body
	/// seeds all three poses, so segmentTransforms needs at least one entry.
	/// </summary>
	public AimAssistController(int weaponId, RingBuffer<PhysicsSnapshot> snapshotBuffer, List<RigidbodyStripper> segmentTransforms, WeaponRaycast weaponRaycast, InputFeed inputFeed, ICommandFactory factory, FasterList<CubeEntity> cubes)
	{
		this.snapshotBuffer = snapshotBuffer;
		this.segmentTransforms = segmentTransforms;
		this.weaponRaycast = weaponRaycast;
		Vector3[] corners = TargetGridMath.GetMinMaxWorldCorners(cubes, TargetType.Player);
		// Half the vertical extent of the player cube bounds, so corners at y 0 and 3 give 1.5;
		// the raycast steering uses this as the clearance from walls.
		this.segmentLength = (corners[1].y - corners[0].y) * 0.5f;
		this.AlignHeadWithBarrel(segmentTransforms[0].cachedBody);
		this.time = 0f;
	}

	public void SetIntensity(float intensity)
	{
		// Scales by 2 and caps at 1: intensity 0.3 gives 0.6, while intensity 0.8 gives 1.6 and is
		// capped to 1.
		this.barrelRotationDampening = intensity * this.barrelRotationSpeedMultiplier;
		this.barrelRotationDampening = Mathf.Min(this.barrelRotationDampening, 1f);
	}

	public float GetElapsedTime()
	{
		return this.time;
	}

	/// <summary>
	/// Snaps the tracked, extrapolated and evaluator poses to the body's world center of mass and
	/// clears any pending reset; the point is found by rotating the local centerOfMass and adding
	/// the body position.
	/// </summary>
	private void AlignHeadWithBarrel(Rigidbody body)
	{
		Vector3 centerOfMass = body.centerOfMass;
		Vector3 position = body.position;
		Quaternion rotation = body.rotation;
		Vector3 vector = position + rotation * centerOfMass;
		this.mostRecentSegment = vector;
		this.extrapolatedPremonitionSegment = vector;
		this.bezierEvaluatorSegment = vector;
		this.mostRecentRotation = rotation;
		this.extrapolatedPremonitionRotation = rotation;
		this.bezierEvaluatorRotation = rotation;
		this.recentSegmentSetOutsideTime = false;
	}

	/// <summary>
	/// Only sets a flag; the realignment runs at the start of the next AdvanceTime call.
	/// </summary>
	public void RequestReset()
	{
		this.recentSegmentSetOutsideTime = true;
	}

	public void AdvanceTime(float deltaTime)
	{
		this.time += deltaTime;
		this.AdvanceTransformPositionByTime(deltaTime);
	}

	public void Stop()
	{
	}

	private void AdvanceTransformPositionByTime(float deltaTime)
	{
		// Order matters: snapshots and their interval must be fetched before the evaluator step
		// reads them, and the bodies are moved last, from the finished evaluator pose.
		if (this.recentSegmentSetOutsideTime)
		{
			this.AlignHeadWithBarrel(this.segmentTransforms[0].cachedBody);
		}
		this.UpdateSegmentVelocity(deltaTime);
		this.UpdateCopyEvaluatorEventDataFromControlPoints(deltaTime);
		this.UpdateAppliedEventData(deltaTime);
	}

	/// <summary>
	/// Fits a quadratic through the first part's world center of mass in the three snapshots, keyed
	/// by each snapshot's DefaultValue time, and evaluates it timeOffset past the newest time,
	/// which extrapolates forward.
	/// </summary>
	private Vector3 QuadraticBezier(PhysicsSnapshot[] snapshots, float timeOffset)
	{
		Vector3[] x_array = new Vector3[]
		{
			snapshots[2].parts[0].worldCenterOfMass,
			snapshots[1].parts[0].worldCenterOfMass,
			snapshots[0].parts[0].worldCenterOfMass
		};
		float[] t_array = new float[]
		{
			snapshots[2].DefaultValue,
			snapshots[1].DefaultValue,
			snapshots[0].DefaultValue
		};
		return LagrangeInterpolator.Interpolate(t_array, x_array, snapshots[0].DefaultValue + timeOffset);
	}

	private void UpdateCopyEvaluatorEventDataFromControlPoints(float deltaTime)
	{
		if (this.snapshotBuffer == null || this.segmentTransforms == null)
		{
			return;
		}
		// A negative time on any of the three snapshots ends the step, so the evaluator pose stays
		// unchanged for this frame.
		if (this.weaponStatsHitEvent[0].DefaultValue < 0f || this.weaponStatsHitEvent[1].DefaultValue < 0f || this.weaponStatsHitEvent[2].DefaultValue < 0f)
		{
			return;
		}
		// Predicted displacement over the next deltaTime, divided by the last snapshot interval;
		// for example, 0.5 units ahead with a 0.1 interval gives a speed of 5.
		Vector3 p = (this.QuadraticBezier(this.weaponStatsHitEvent, deltaTime) - this.weaponStatsHitEvent[0].parts[0].worldCenterOfMass) / this.latestBulletTimeDiff;
		Vector3 interpolationSegment = this.ApplyTransformVectorToRayCastResult(this.mostRecentSegment, this.mostRecentRotation, p);
		// The extrapolated pose restarts from the newest snapshot pose on each call rather than
		// accumulating.
		this.extrapolatedPremonitionSegment = this.mostRecentSegment + deltaTime * interpolationSegment;
		// Angular velocity in radians per second is converted to degrees for Quaternion.Euler,
		// scaled by deltaTime and applied to the snapshot rotation.
		this.extrapolatedPremonitionRotation = Quaternion.Euler(this.weaponStatsHitEvent[0].parts[0].angularVelocity * 57.29578f * deltaTime) * this.mostRecentRotation;
		interpolationSegment = this.ApplyTransformVectorToRayCastResult(this.bezierEvaluatorSegment, this.bezierEvaluatorRotation, p);
		// The evaluator integrates the same velocity from its own pose, so it does accumulate
		// across frames.
		this.bezierEvaluatorSegment = this.bezierEvaluatorSegment + deltaTime * interpolationSegment;
		this.bezierEvaluatorRotation = Quaternion.Euler(this.weaponStatsHitEvent[0].parts[0].angularVelocity * 57.29578f * deltaTime) * this.bezierEvaluatorRotation;
		// Each call closes 10% of the gap to the extrapolated pose, which gives a gradual ease
		// rather than a jump.
		this.bezierEvaluatorSegment = Vector3.Lerp(this.bezierEvaluatorSegment, this.extrapolatedPremonitionSegment, this.bezierEvaluatorSegmentLerpRatio);
		this.bezierEvaluatorRotation = Quaternion.Slerp(this.bezierEvaluatorRotation, this.extrapolatedPremonitionRotation, this.bezierEvaluatorSegmentLerpRatio);
	}

	private void UpdateAppliedEventData(float deltaTime)
	{
		foreach (RigidbodyStripper segmentAppliedTransform in this.segmentTransforms)
		{
			// Unity's overloaded null check also skips bodies whose object has been destroyed.
			if (!(segmentAppliedTransform.cachedBody == null))
			{
				try
				{
					// Subtracts the rotated local center of mass, so the body's center of mass
					// lands on the evaluator point rather than its origin.
					segmentAppliedTransform.cachedBody.position = this.bezierEvaluatorSegment - this.bezierEvaluatorRotation * segmentAppliedTransform.cachedBody.centerOfMass;
					segmentAppliedTransform.cachedBody.rotation = this.bezierEvaluatorRotation;
				}
				catch (Exception ex)
				{
					// Logging inside the loop keeps one failing body from stopping the rest from
					// being placed.
					Utility.Console.LogException(ex);
				}
			}
		}
		if (this.weaponRaycast != null && this.weaponStatsHitEvent[0] != null && this.weaponStatsHitEvent[0].anchor != null)
		{
			// Unity's Vector3.Lerp clamps the ratio to 1, so once the ratio passes 1 the aim point
			// copies the target value outright.
			this.weaponRaycast.aimPoint = Vector3.Lerp(this.weaponRaycast.aimPoint, this.weaponStatsHitEvent[0].anchor.AngularVelocity, this.copySegmentLerpRatio);
		}
	}

	private void UpdateSegmentVelocity(float deltaTime)
	{
		int lastIndex = this.snapshotBuffer.GetLastIndex();
		// Steps back through the ring with wrap-around: with capacity 8 and last index 1, the
		// oldest-to-newest indices are 7, 0 and 1.
		this.weaponStatsHitEvent[2] = this.snapshotBuffer.GetItem((lastIndex - 2 + this.snapshotBuffer.GetCapacity()) % this.snapshotBuffer.GetCapacity());
		this.weaponStatsHitEvent[1] = this.snapshotBuffer.GetItem((lastIndex - 1 + this.snapshotBuffer.GetCapacity()) % this.snapshotBuffer.GetCapacity());
		this.weaponStatsHitEvent[0] = this.snapshotBuffer.GetItem(lastIndex);
		// A reference comparison with the last seen snapshot detects a new arrival; otherwise the
		// time since that arrival keeps growing.
		if (this.weaponStatsHitEvent[0] != this.extrapolatedPremonitionWeaponStatsHitEvent)
		{
			this.latestBulletTimeDiff = this.weaponStatsHitEvent[0].DefaultValue - this.weaponStatsHitEvent[1].DefaultValue;
			// The interval is floored because it divides both the velocity estimate and the aim
			// ratio; equal times would otherwise divide by zero.
			if (this.latestBulletTimeDiff <= 0.0001f)
			{
				this.latestBulletTimeDiff = 0.0001f;
			}
			this.latestTimeSinceLatestFire = 0f;
			this.extrapolatedPremonitionWeaponStatsHitEvent = this.weaponStatsHitEvent[0];
			this.mostRecentSegment = this.weaponStatsHitEvent[0].parts[0].worldCenterOfMass;
			this.mostRecentRotation = this.weaponStatsHitEvent[0].parts[0].rotation;
		}
		else
		{
			this.latestTimeSinceLatestFire += deltaTime;
		}
		// Grows from 0 at each new snapshot: with an interval of 0.1, the ratio is 0.49 × 0.1 /
		// 0.1 = 0.49 one interval later and 0.98 after two.
		this.copySegmentLerpRatio = this.copySegmentDuration * this.latestTimeSinceLatestFire / this.latestBulletTimeDiff;
	}

	private Vector3 ApplyTransformVectorToRayCastResult(Vector3 origin, Quaternion rotation, Vector3 velocity)
	{
		// The added term keeps the velocity's direction, so the ray points along the velocity.
		this.testRay = new Ray(origin, velocity + velocity.normalized * this.segmentLength);
		RaycastHit hitInfo;
		// Casts only against the walk layers, as far as the velocity's magnitude.
		bool hasTransformedVector = Physics.Raycast(this.testRay, out hitInfo, velocity.magnitude, PhysicsLayers.WalkMask);
		return this.ProcessHitInfoForWorldGeometry(hasTransformedVector, origin, rotation, hitInfo.point, hitInfo.normal, velocity);
	}

	private Vector3 ProcessHitInfoForWorldGeometry(bool hasHit, Vector3 origin, Quaternion rotation, Vector3 point, Vector3 normal, Vector3 velocity)
	{
		if (hasHit)
		{
			// On a hit, re-aims at a point pushed segmentLength out from the surface along its
			// normal, keeping the original speed, so a speed of 5 stays 5 and only the direction
			// changes.
			Vector3 item = point + normal * this.segmentLength - origin;
			return item.normalized * velocity.magnitude;
		}
		return velocity;
	}

	private RingBuffer<PhysicsSnapshot> snapshotBuffer;

	private List<RigidbodyStripper> segmentTransforms;

	private WeaponRaycast weaponRaycast;

	private float time;

	private PhysicsSnapshot extrapolatedPremonitionWeaponStatsHitEvent;

	private float latestTimeSinceLatestFire;

	private Ray testRay;

	private float segmentLength;

	private bool recentSegmentSetOutsideTime;

	/// <summary>
	/// Newest snapshot at index 0, oldest at 2; all three are refilled every step.
	/// </summary>
	private PhysicsSnapshot[] weaponStatsHitEvent = new PhysicsSnapshot[3];

	private float barrelRotationDampening = 1f;

	private Vector3 mostRecentSegment = Vector3.zero;

	private Vector3 extrapolatedPremonitionSegment = Vector3.zero;

	private Vector3 bezierEvaluatorSegment = Vector3.zero;

	private Quaternion mostRecentRotation = Quaternion.identity;

	private Quaternion extrapolatedPremonitionRotation = Quaternion.identity;

	private Quaternion bezierEvaluatorRotation = Quaternion.identity;

	private float barrelRotationSpeedMultiplier = 2f;

	private float copySegmentDuration = 0.49f;

	/// <summary>
	/// Stays 0.2 until the first new snapshot sets a measured interval.
	/// </summary>
	private float latestBulletTimeDiff = 0.2f;

	private float bezierEvaluatorSegmentLerpRatio = 0.1f;

	private float copySegmentLerpRatio = 1f;
}
