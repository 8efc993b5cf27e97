using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A static limiter that refuses calls arriving in bursts. The fourth call within four seconds of
/// the first of the last four starts a penalty, and each penalty lasts ten seconds longer than the
/// one before. Every call during a penalty is refused without being recorded, and the first call
/// after it clears the timestamp history.
/// </summary>
internal static class RateLimiter
{
	public static bool TryAcquire()
	{
		if (RateLimiter.IsPenalized())
		{
			return false;
		}
		if (RateLimiter.s_penaltyApplied)
		{
			RateLimiter.s_timestamps.Clear();
			RateLimiter.s_penaltyApplied = false;
		}
		if (RateLimiter.IsBurst())
		{
			RateLimiter.ApplyPenalty();
			return false;
		}
		return true;
	}

	private static void ApplyPenalty()
	{
		RateLimiter.s_penaltyCount++;
		RateLimiter.s_penaltyStart = Time.realtimeSinceStartup;
		RateLimiter.s_penaltyApplied = true;
	}

	private static bool IsPenalized()
	{
		// Before any penalty the count is 0, so this is always false. After the second penalty,
		// calls within 20 seconds of its start are refused.
		return Time.realtimeSinceStartup - RateLimiter.s_penaltyStart < 10f * (float)RateLimiter.s_penaltyCount;
	}

	private static bool IsBurst()
	{
		bool result = false;
		RateLimiter.s_timestamps.Add(Time.realtimeSinceStartup);
		if (RateLimiter.s_timestamps.Count >= 4)
		{
			// Only the last four timestamps are kept. For example, calls at 0, 1, 2 and 3.5
			// seconds span 3.5, which is a burst; calls at 0, 1, 2 and 5 are not.
			if (RateLimiter.s_timestamps[3] - RateLimiter.s_timestamps[0] <= 4f)
			{
				result = true;
			}
			RateLimiter.s_timestamps.RemoveAt(0);
		}
		return result;
	}

	private static List<float> s_timestamps = new List<float>();

	private static int s_penaltyCount = 0;

	private static float s_penaltyStart = 0f;

	private static bool s_penaltyApplied = false;
}
