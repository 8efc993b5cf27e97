/*
 * Extension methods answer per-face questions about a PersistentCubeData: which faces are flagged
 * selectable or occluding, which face points along a given direction, whether a connection point
 * matches an offset and direction, and which attack flag applies. Direction checks compare dot
 * products against thresholds, so direction is expected to be a unit vector.
 */
using UnityEngine;

internal static class CubeFaceExtensions
{
	/// <summary>
	/// A dot product above 0.95 between unit vectors means an angle under about 18 degrees.
	/// </summary>
	private static float faceThreshold = 0.95f;

	public static bool IsSelectableFace(this PersistentCubeData cube, CubeFace face)
	{
		// Any face value not listed, including Right, reads the right flag.
		switch (face)
		{
		case CubeFace.Back:
			return cube.selectableFaces.back;
		case CubeFace.Front:
			return cube.selectableFaces.front;
		case CubeFace.Up:
			return cube.selectableFaces.up;
		case CubeFace.Down:
			return cube.selectableFaces.down;
		case CubeFace.Left:
			return cube.selectableFaces.left;
		default:
			return cube.selectableFaces.right;
		}
	}

	public static bool IsOccludingFace(this PersistentCubeData cube, CubeFace face)
	{
		switch (face)
		{
		case CubeFace.Back:
			return cube.occludingFaces.back;
		case CubeFace.Front:
			return cube.occludingFaces.front;
		case CubeFace.Up:
			return cube.occludingFaces.up;
		case CubeFace.Down:
			return cube.occludingFaces.down;
		case CubeFace.Left:
			return cube.occludingFaces.left;
		case CubeFace.Right:
			return cube.occludingFaces.right;
		// Unlike IsSelectableFace, an unlisted face reads as not occluding.
		default:
			return false;
		}
	}

	public static bool IsOccludingFaceTowards(this PersistentCubeData cube, Quaternion rotation, Vector3 direction)
	{
		// Axes are tested in the order up/down, forward/back, right/left, and the first one
		// aligned with direction decides; with identity rotation and direction (0, 0, 1) the up
		// dot is 0 and the forward dot is 1, so Front is checked.
		float num = Vector3.Dot(rotation * Vector3.up, direction);
		if (num > CubeFaceExtensions.faceThreshold)
		{
			return cube.IsOccludingFace(CubeFace.Up);
		}
		if (num < -CubeFaceExtensions.faceThreshold)
		{
			return cube.IsOccludingFace(CubeFace.Down);
		}
		num = Vector3.Dot(rotation * Vector3.forward, direction);
		if (num > CubeFaceExtensions.faceThreshold)
		{
			return cube.IsOccludingFace(CubeFace.Front);
		}
		if (num < -CubeFaceExtensions.faceThreshold)
		{
			return cube.IsOccludingFace(CubeFace.Back);
		}
		num = Vector3.Dot(rotation * Vector3.right, direction);
		if (num > CubeFaceExtensions.faceThreshold)
		{
			return cube.IsOccludingFace(CubeFace.Right);
		}
		// If no axis is within the threshold, as for a diagonal like (0.7, 0.7, 0), the result is
		// false.
		return num < -CubeFaceExtensions.faceThreshold && cube.IsOccludingFace(CubeFace.Left);
	}

	public static bool HasConnectionPoint(this PersistentCubeData cube, Quaternion rotation, Vector3 direction, Vector3 offset)
	{
		ConnectionPoint connectionPoint;
		return cube.HasConnectionPoint(rotation, direction, offset, out connectionPoint);
	}

	public static bool HasConnectionPoint(this PersistentCubeData cube, Quaternion rotation, Vector3 direction, Vector3 offset, out ConnectionPoint point)
	{
		int count = cube.connectionPoints.Count;
		for (int i = 0; i < count; i++)
		{
			point = cube.connectionPoints[i];
			// Offsets use Unity's Vector3 equality, which tolerates tiny differences; the rotated
			// point direction must then lie within about 8 degrees of direction (dot above 0.99),
			// and the first match is returned.
			if (point.offset == offset)
			{
				float num = Vector3.Dot(rotation * point.direction, direction);
				if (num > 0.99f)
				{
					return true;
				}
			}
		}
		// point is reset so no non-matching candidate is handed out when the search fails.
		point = null;
		return false;
	}

	/// <summary>
	/// Uses world-axis components of the direction with no rotation, and the x checks come before y
	/// and z. The attack faces are six flags in the order up, down, left, right, back, front.
	/// </summary>
	public static bool HasAttackFace(this PersistentCubeData cube, Vector3 direction)
	{
		if (direction.x >= CubeFaceExtensions.faceThreshold)
		{
			return cube.atks.inviteNotifications;
		}
		if (direction.x <= -CubeFaceExtensions.faceThreshold)
		{
			return cube.atks.clanNotifications;
		}
		if (direction.y >= CubeFaceExtensions.faceThreshold)
		{
			return cube.atks.chatNotifications;
		}
		if (direction.y <= -CubeFaceExtensions.faceThreshold)
		{
			return cube.atks.friendNotifications;
		}
		if (direction.z >= CubeFaceExtensions.faceThreshold)
		{
			return cube.atks.soundNotifications;
		}
		// A direction with no component at the threshold, such as (0.7, 0.7, 0), matches no face.
		return direction.z <= -CubeFaceExtensions.faceThreshold && cube.atks.matchNotifications;
	}
}
