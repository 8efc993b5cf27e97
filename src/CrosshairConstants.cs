using UnityEngine;

/// <summary>
/// The values of the local player's aim that the crosshair widgets show: the lock on a target and
/// where the target is, whether the target is in range, the spin of the weapon and the pitch of the
/// aim above the horizon, in degrees. The crosshair context sets them as the weapons report them.
/// </summary>
internal static class CrosshairConstants
{
	public static float agry;
	public static float agrz;

	private static int lockStage;
	private static Vector3 targetPosition;
	private static bool inRange;

	public static int GetLockStage()
	{
		return lockStage;
	}

	/// <summary>
	/// The number of lock steps taken on the target; none means there is no lock.
	/// </summary>
	public static int GetLockCount()
	{
		return lockStage;
	}

	public static Vector3 GetTargetPosition()
	{
		return targetPosition;
	}

	public static bool IsInRange()
	{
		return inRange;
	}

	internal static void SetLockStage(int stage)
	{
		lockStage = stage;
	}

	internal static void SetTargetPosition(Vector3 position)
	{
		targetPosition = position;
	}

	internal static void SetInRange(bool value)
	{
		inRange = value;
	}
}
