/*
 * Pulls a vector toward a target with a decay rate derived from a settle time, limiting speed and
 * acceleration by a maximum. Smooth clamps or rate-limits the current vector and raises the
 * settled callbacks once target and gap are both small. GetVelocity measures against the point
 * stored by SetLastTarget.
 */
using System;
using UnityEngine;

internal sealed class VelocitySmoother
{
	private float _decayRate;
	private float _maxSpeed;
	private Vector3 _lastTarget;
	private float _maxAcceleration;
	private Action _onSettled = delegate { };

	public VelocitySmoother(float maxSpeed, float settleTime, float deltaTime)
	{
		_maxSpeed = maxSpeed;
		// Example: deltaTime 0.02 and settleTime 1 give 0.01^0.02 ≈ 0.912, so the decay rate is (1
		// − 0.912) / 0.02 ≈ 4.4 per second.
		_decayRate = (1f - Mathf.Pow(0.01f, deltaTime / settleTime)) / deltaTime;
		// Kept equal to maxSpeed times decayRate; SetMaxSpeed recomputes it for that reason.
		_maxAcceleration = _maxSpeed * _decayRate;
	}

	public void AddSettledCallback(Action callback)
	{
		_onSettled += callback;
	}

	public void RemoveSettledCallback(Action callback)
	{
		_onSettled -= callback;
	}

	public float GetDecayRate()
	{
		return _decayRate;
	}

	public void SetMaxSpeed(float maxSpeed)
	{
		_maxSpeed = maxSpeed;
		_maxAcceleration = _maxSpeed * _decayRate;
	}

	public float GetMaxSpeed()
	{
		return _maxSpeed;
	}

	public void SetLastTarget(Vector3 target)
	{
		_lastTarget = target;
	}

	public Vector3 Smooth(Vector3 current, Vector3 target, float deltaTime)
	{
		if (current.sqrMagnitude > target.sqrMagnitude)
		{
			if (current.sqrMagnitude > _maxSpeed * _maxSpeed)
			{
				current.Normalize();
				current *= _maxSpeed;
			}
			Vector3 change = (target - current) * -_decayRate;
			// The gap to the target is scaled by decayRate × deltaTime. With the example above
			// that factor is about 0.088.
			current = target + change * deltaTime;
		}
		else
		{
			// The gap per second is limited to _maxAcceleration, and the vector is left unchanged
			// when it is already within that limit.
			Vector3 rate = (current - target) / deltaTime;
			if (rate.sqrMagnitude > _maxAcceleration * _maxAcceleration)
			{
				rate.Normalize();
				rate *= _maxAcceleration;
				current = target + rate * deltaTime;
			}
		}
		float threshold = _maxSpeed * 0.01f;
		// The settled check runs only when the target is under 1% of the maximum speed. The
		// callbacks are raised on every call while both conditions hold.
		if (target.sqrMagnitude < threshold * threshold)
		{
			if ((current - target).sqrMagnitude / (deltaTime * deltaTime) < 0.031091202f)
			{
				_onSettled();
			}
		}
		return current;
	}

	public Vector3 GetVelocity(Vector3 position)
	{
		Vector3 offset = position - _lastTarget;
		// Before SetLastTarget is called, _lastTarget is the zero vector.
		return offset * -_decayRate;
	}
}
