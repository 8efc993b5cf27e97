/*
 * Moves a value toward a target on each call by a rate proportional to the gap. When that rate
 * exceeds the limit, it is clamped and eased from the previous rate. Step returns true once the
 * rate and its change per second are both small. _lastOutput carries the rate between calls, and
 * ResetLastOutput clears it.
 */
using System;
using UnityEngine;

internal sealed class RateLimitedSmoother
{
	private float _maxGain;

	private float _limit;

	private float _lastOutput;

	public RateLimitedSmoother(float maxGain, float limit)
	{
		_maxGain = maxGain;
		_limit = limit;
	}

	public void SetLimit(float value)
	{
		_limit = value;
	}

	public void ResetLastOutput()
	{
		_lastOutput = 0f;
	}

	public bool Step(float deltaTime, float current, float target, out float result)
	{
		bool settled = false;
		float difference = current - target;
		float gain = Math.Min(1f / deltaTime, _maxGain);
		float rate = -difference * gain;
		if (Math.Abs(rate) > _limit)
		{
			// The clamp keeps the sign. For example, a rate of -50 with a limit of 2 becomes -2.
			// With gain 5, deltaTime 0.1 and a last rate of 0, it then eases to -1.
			rate = _limit * Math.Abs(rate) / rate;
			float change = -(_lastOutput - rate) * gain;
			rate = change * deltaTime + _lastOutput;
		}
		else if (Math.Abs(rate) < 0.25 * _limit && Mathf.Abs(rate - _lastOutput) / deltaTime < 0.18f)
		{
			settled = true;
		}
		result = current + rate * deltaTime;
		_lastOutput = rate;
		return settled;
	}
}
