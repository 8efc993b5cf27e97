/*
 * Each Tick recomputes the step duration, advances a shared timer and, at each segment boundary,
 * flips the active group between 0 and 1. It then updates every leg: IK follows visibility, a step
 * starts when an active foot is far from its target, the foot is interpolated along curves, and it
 * is retracted while the leg's timer is not running. The sound player is told when steps start and
 * land, and gets the full leg list at the end.
 */
using System.Collections.Generic;
using Simulation;
using UnityEngine;

/// <summary>
/// Animates the feet of the legs it holds in two alternating groups keyed by their graphics'
/// StackCount, and passes leg state to the sound player.
/// </summary>
internal sealed class LegGaitController2
{
	public LegGaitController2(GameObject gameObject)
	{
		this.m_soundPlayer = new MachineSoundPlayer(gameObject);
	}

	public void AddLeg(CubeLeg leg)
	{
		this.m_legs.Add(leg);
	}

	public void RemoveLeg(CubeLeg leg)
	{
		this.m_legs.Remove(leg);
		// The sound player is updated here only when the last leg goes, so it sees the empty list;
		// otherwise the next Tick updates it.
		if (this.m_legs.Count == 0)
		{
			this.m_soundPlayer.UpdateLegs(this.m_legs);
		}
	}

	public void Tick(float deltaTime)
	{
		this.UpdateAnimationTimeAndLegColors(deltaTime);
		for (int i = 0; i < this.m_legs.Count; i++)
		{
			CubeLeg cubeLeg = this.m_legs[i];
			if (cubeLeg.T == null)
			{
				// Returning, rather than skipping the leg, leaves every later leg and the sound
				// update untouched for this tick.
				return;
			}
			this.UpdateFootPosition(cubeLeg, deltaTime);
		}
		this.m_soundPlayer.UpdateLegs(this.m_legs);
	}

	private void UpdateAnimationTimeAndLegColors(float deltaTime)
	{
		// Recomputed every tick before the timer is compared, so speed changes take effect within
		// the current segment.
		this.SetSegmentDuration();
		this.m_animationTimer += deltaTime;
		if (this.m_animationTimer >= this.m_segmentDuration)
		{
			this.m_animationTimer = 0f;
			// The index cycles 0, 1, 0, and so on. Legs whose StackCount matches become active,
			// others are deactivated unless locked mid-step, so a running step finishes. A
			// StackCount other than 0 or 1 is never activated here.
			int num = this.m_activeColorIndex + 1;
			this.m_activeColorIndex = num;
			if (num > 1)
			{
				this.m_activeColorIndex = 0;
			}
			for (int i = 0; i < this.m_legs.Count; i++)
			{
				CubeLeg cubeLeg = this.m_legs[i];
				if (cubeLeg.legGraphics.StackCount == this.m_activeColorIndex)
				{
					cubeLeg.legGraphics.IsActive = true;
				}
				else if (!cubeLeg.legGraphics.IsLocked)
				{
					cubeLeg.legGraphics.IsActive = false;
				}
			}
		}
	}

	private void SetSegmentDuration()
	{
		float num = 0f;
		float num2 = float.MaxValue;
		for (int i = 0; i < this.m_legs.Count; i++)
		{
			CubeLeg cubeLeg = this.m_legs[i];
			num = Mathf.Max(num, Mathf.Max(cubeLeg.legData.speed, cubeLeg.maxSpeed));
			num2 = Mathf.Min(num2, cubeLeg.validLegRadius * 2f);
		}
		// Duration is the smallest leg reach (2 × radius) divided by the fastest speed, capped at
		// 0.4. Example: speeds 5 and 3 and radii 0.5 and 0.8 give 1.0 / 5 = 0.2 s. With no legs,
		// MaxValue / 0 is infinite, so the cap of 0.4 applies.
		this.m_segmentDuration = Mathf.Min(num2 / num, this.m_maxSegmentDuration);
	}

	private void UpdateFootPosition(CubeLeg leg, float deltaTime)
	{
		this.ToggleCollider(leg);
		this.UpdateIsMoving(leg);
		this.UpdatePositionWhileMoving(leg, deltaTime);
		this.UpdateRetractedFootPosition(leg, deltaTime);
	}

	private void ToggleCollider(CubeLeg leg)
	{
		// Acts only when visibility changes, turning IK off while the leg is hidden.
		if (leg.wasHidden != leg.isHidden)
		{
			leg.wasHidden = leg.isHidden;
			leg.ik.enabled = !leg.isHidden;
		}
	}

	private void UpdateIsMoving(CubeLeg leg)
	{
		// Only visible, active legs that are not retracting may start a step.
		if (!leg.isHidden && leg.legGraphics.IsActive && !leg.legGraphics.shouldAnimateUp)
		{
			if (this.ShouldMoveDuringMovement(leg))
			{
				this.StartMoving(leg);
			}
			else if (this.ShouldMoveOnLiftOff(leg))
			{
				leg.legGraphics.IsFinished = true;
				this.StartMoving(leg);
			}
		}
	}

	private bool ShouldMoveDuringMovement(CubeLeg leg)
	{
		float sqrMagnitude = (leg.legData.targetPosition - leg.footPosition).sqrMagnitude;
		// Squared distance, so this threshold means the foot is more than 0.1 units from its
		// target.
		return sqrMagnitude > 0.010000001f;
	}

	private bool ShouldMoveOnLiftOff(CubeLeg leg)
	{
		float sqrMagnitude = (leg.legData.targetPosition - leg.exactFootPosition).sqrMagnitude;
		// Means the exact foot position is more than 0.05 units off. A step started this way is
		// marked IsFinished, which removes the lift arc and the sounds.
		return sqrMagnitude > 0.0025000002f;
	}

	private void StartMoving(CubeLeg leg)
	{
		// An already locked leg keeps its timing and origin and only gets a new target, so a
		// moving foot follows a target that changes.
		if (!leg.legGraphics.IsLocked)
		{
			// Uses the time left in the segment, but never less than the fast step. Example: a
			// segment of 0.3 with the timer at 0.1 gives 0.2, unless animationTimeFastStep is
			// larger.
			leg.legGraphics.Duration = Mathf.Max(this.m_segmentDuration - this.m_animationTimer, leg.animationTimeFastStep);
			leg.legGraphics.Elapsed = 0f;
			// Origin is stored in the leg's local frame so it turns with the body during the step.
			Vector3 vector = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);
			leg.legGraphics.Origin = vector;
			if (!leg.legGraphics.IsFinished)
			{
				this.m_soundPlayer.OnLegRemoved(leg);
			}
		}
		leg.legGraphics.Direction = leg.legData.targetPosition;
		leg.legGraphics.IsLocked = true;
	}

	private void UpdatePositionWhileMoving(CubeLeg leg, float deltaTime)
	{
		if (leg.legGraphics.IsLocked)
		{
			leg.legGraphics.Elapsed += deltaTime;
			if (leg.legGraphics.Elapsed < leg.legGraphics.Duration)
			{
				float num = leg.footMovementCurve.Evaluate(leg.legGraphics.GetProgress());
				Vector3 vector = leg.T.rotation * leg.legGraphics.Origin + leg.position;
				Vector3 zero = Vector3.zero;
				if (!leg.legGraphics.IsFinished)
				{
					zero = leg.up * leg.animationHeight * leg.footHeightCurve.Evaluate(num);
				}
				// Moves from the origin to the target along the movement curve, plus a lift along
				// up shaped by the height curve. IsFinished steps get no lift.
				leg.footPosition = vector + (leg.legGraphics.Direction - vector) * num + zero;
				return;
			}
			if (leg.legData.IsTimerRunning() && !leg.legGraphics.IsFinished)
			{
				this.m_soundPlayer.OnLegTierChanged(leg);
			}
			// At the end of a step the foot snaps onto the target and all step flags clear, which
			// frees the leg for the next segment.
			leg.footPosition = leg.legGraphics.Direction;
			leg.legGraphics.IsActive = false;
			leg.legGraphics.IsLocked = false;
			leg.legGraphics.IsFinished = false;
		}
	}

	private void UpdateRetractedFootPosition(CubeLeg leg, float deltaTime)
	{
		if (!leg.isHidden && !leg.legData.IsTimerRunning())
		{
			// The first idle tick starts a slow step toward the retracted position. Setting
			// shouldAnimateUp also blocks UpdateIsMoving from starting normal steps.
			if (!leg.legGraphics.shouldAnimateUp)
			{
				leg.legGraphics.Elapsed = 0f;
				leg.legGraphics.Duration = leg.animationTimeSlowStep;
				Vector3 vector = Quaternion.Inverse(leg.T.rotation) * (leg.footPosition - leg.position);
				leg.legGraphics.Origin = vector;
				leg.legGraphics.Direction = leg.retractedPosition;
				leg.legGraphics.IsLocked = true;
				leg.legGraphics.shouldAnimateUp = true;
				return;
			}
			if (leg.legGraphics.IsLocked)
			{
				// Keeps a retracting foot aimed at retractedPosition while it may still be moving.
				leg.legGraphics.Direction = leg.retractedPosition;
				return;
			}
			leg.footPosition = leg.retractedPosition;
			return;
		}
		else
		{
			// Once the timer runs again, or the leg is hidden, normal stepping is allowed.
			leg.legGraphics.shouldAnimateUp = false;
		}
	}

	/// <summary>
	/// Upper limit on the segment duration, in seconds.
	/// </summary>
	private readonly float m_maxSegmentDuration = 0.4f;

	private float m_segmentDuration = 0.4f;

	private readonly List<CubeLeg> m_legs = new List<CubeLeg>();

	private readonly MachineSoundPlayer m_soundPlayer;

	private float m_animationTimer;

	/// <summary>
	/// Either 0 or 1, compared against each leg's StackCount.
	/// </summary>
	private int m_activeColorIndex;
}
