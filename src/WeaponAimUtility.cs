/*
 * Works out a weapon's firing direction and reads capsule transform positions. Weapons that are
 * neither player nor AI fire along the aim controller's direction. Player and AI weapons start
 * from the mount's forward vector and get a random spread scaled by the crosshair's total
 * accuracy.
 */
using System;
using UnityEngine;

static class WeaponAimUtility
{
	public static Vector3 ComputeShotDirection(WeaponConfig weapon, IAimController aimController, MountTransforms mounts, CrosshairState crosshair)
	{
		Vector3 direction;

		if (!weapon.IsAI() && !weapon.IsPlayer())
			direction = aimController.GetAimDirection();
		else
			direction = mounts.GetMountTransform().forward;

		if (weapon.IsPlayer() || weapon.IsAI())
			direction = ApplySpread(direction, crosshair.totalAccuracy);

		return direction;
	}

	static Vector3 ApplySpread(Vector3 direction, float accuracy)
	{
		float spread = SpreadMath.GaussianSpread();
		float angle = SpreadMath.RandomAngle();
		// Accuracy is in degrees, and its tangent is the offset length per unit of direction; for
		// example, 1 degree gives about 0.0175.
		float spreadRadius = Mathf.Tan(accuracy * 0.017453292f);
		Vector3 perpendicular = GetPerpendicular(direction);
		Vector3 rotated = Quaternion.AngleAxis(angle, direction) * perpendicular;
		Vector3 offset = spreadRadius * spread * rotated;
		Vector3 result = (direction + offset).normalized;
		return result;
	}

	static Vector3 GetPerpendicular(Vector3 direction)
	{
		Vector3 perpendicular = Vector3.Cross(direction, Vector3.up);
		// Near-vertical directions make the cross product with up too short, so forward is used
		// instead.
		if (perpendicular.sqrMagnitude < 0.1f)
		{
			perpendicular = Vector3.Cross(direction, Vector3.forward);
		}
		return perpendicular.normalized;
	}

	public static Vector3 GetTransformPosition(CapsuleInfo info)
	{
		if (info != null && info.GetTransforms() != null)
		{
			return info.GetTransforms()[info.GetIndex()].position;
		}

		// A null info or transform array logs an exception and returns the origin rather than
		// throwing.
		Utility.Console.LogException(new Exception(StringLookup.Lookup(1458819719)));
		return Vector3.zero;
	}
}
