/*
 * Converts between world space and a voxel grid sized per TargetType. Positions are multiplied by
 * InverseWeight to get cell coordinates, and cell coordinates are multiplied by Weight to get
 * world values. HalfWeight is added to reach a cell's centre. The methods map bounds to inclusive
 * cell ranges, cells to centre or corner positions, and cube sets to their grid extents in world
 * units. Cells can also be placed through a rigidbody or a transform.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal static class TargetGridMath
{
	public static void GetVoxelRange(Bounds bounds, TargetType targetType, out Int3 min, out Int3 max)
	{
		// Shrinks the bounds by 90% of HalfWeight on each side, so a cell counts only if the
		// bounds reach well into it. Example: with Weight 1, InverseWeight 1, HalfWeight 0.5 and
		// bounds 0–2 on x, the padding of 0.45 gives 0.45 and 1.55, so min is 0 and max is 1, both
		// inclusive.
		float padding = WeaponTargetWeights.TargetWeights[targetType].HalfWeight * 0.9f;
		min = ToVoxelCoord(bounds.min + Vector3.one * padding, targetType);
		max = ToVoxelCoord(bounds.max - Vector3.one * padding, targetType);
	}

	public static Int3 ToVoxelCoord(Vector3 position, TargetType targetType)
	{
		Vector3 scaled = position * WeaponTargetWeights.TargetWeights[targetType].InverseWeight;
		// FloorToInt rounds toward negative infinity, so -0.2 maps to cell -1, not 0.
		int x = Mathf.FloorToInt(scaled.x);
		int y = Mathf.FloorToInt(scaled.y);
		int z = Mathf.FloorToInt(scaled.z);
		return new Int3(x, y, z);
	}

	public static Vector3 ToWorldPosition(Byte3 coord, TargetType targetType)
	{
		float scale = WeaponTargetWeights.TargetWeights[targetType].Weight;
		float offset = WeaponTargetWeights.TargetWeights[targetType].HalfWeight;
		// Gives the cell's centre: the corner at coord × Weight plus HalfWeight. Example: Weight
		// 0.3, HalfWeight 0.15 and coord 2 give 0.75.
		return new Vector3((float)coord.x * scale + offset, (float)coord.y * scale + offset, (float)coord.z * scale + offset);
	}

	public static Vector3 ToWorldPosition(Int3 coord, TargetType targetType)
	{
		float scale = WeaponTargetWeights.TargetWeights[targetType].Weight;
		float offset = WeaponTargetWeights.TargetWeights[targetType].HalfWeight;
		return new Vector3((float)coord.x * scale + offset, (float)coord.y * scale + offset, (float)coord.z * scale + offset);
	}

	public static Vector3 GetCenterPosition(Byte3[] range, TargetType targetType)
	{
		Vector3 min = ToWorldPosition(range[0], targetType);
		// Treats range[0] and range[1] as inclusive min and max cells, adding one cell to the max
		// before converting and returning the midpoint. Example: with Weight 1, HalfWeight 0.5 and
		// range 0–1 on x, the ends are 0.5 and 2.5, giving 1.5.
		Vector3 max = ToWorldPosition(range[1] + new Byte3((byte)1, (byte)1, (byte)1), targetType);
		Vector3 result = (max + min) * 0.5f;
		return result;
	}

	public static float ScaleToWorld(float value, TargetType targetType)
	{
		float scale = WeaponTargetWeights.TargetWeights[targetType].Weight;
		return value * scale;
	}

	public static Vector3 ScaleToVoxel(Vector3 value, TargetType targetType)
	{
		return value * WeaponTargetWeights.TargetWeights[targetType].InverseWeight;
	}

	public static float ScaleToVoxel(float value, TargetType targetType)
	{
		return value * WeaponTargetWeights.TargetWeights[targetType].InverseWeight;
	}

	public static Vector3 ScaleToWorld(Int3 coord, TargetType targetType)
	{
		float scale = WeaponTargetWeights.TargetWeights[targetType].Weight;
		// Gives the cell's corner with no HalfWeight offset, unlike ToWorldPosition.
		Vector3 result = new Vector3((float)coord.x * scale, (float)coord.y * scale, (float)coord.z * scale);
		return result;
	}

	public static Vector3 ScaleToWorld(Byte3 coord, TargetType targetType)
	{
		float scale = WeaponTargetWeights.TargetWeights[targetType].Weight;
		Vector3 result = new Vector3((float)coord.x * scale, (float)coord.y * scale, (float)coord.z * scale);
		return result;
	}

	public static Vector3 ScaleToWorld(Vector3 value, TargetType targetType)
	{
		return value * WeaponTargetWeights.TargetWeights[targetType].Weight;
	}

	public static Vector3 GetWorldPosition(Byte3 coord, Rigidbody body, TargetType targetType)
	{
		// Uses only the rigidbody's transform, so the result follows the transform's current pose.
		Transform transform = body.transform;
		return GetWorldPosition(transform, coord, targetType);
	}

	/// <summary>
	/// Uses 0.5 × Weight rather than HalfWeight as the centre offset. It applies the transform's
	/// rotation and position but not its scale.
	/// </summary>
	public static Vector3 GetWorldPosition(Transform transform, Byte3 coord, TargetType targetType)
	{
		// Adds half a cell to the corner in local space, then rotates into world space.
		return transform.rotation * (ScaleToWorld(coord, targetType) + ScaleToWorld(Vector3.one * 0.5f, targetType)) + transform.position;
	}

	public static Vector3[] GetMinMaxWorldCorners(IEnumerable<CubeEntity> cubes, TargetType targetType)
	{
		// Starting at min 255 and max 0 means an empty sequence returns 255 for min and 0 for max
		// on every axis, scaled to world units.
		Byte3 min = new Byte3((byte)255, (byte)255, (byte)255);
		Byte3 max = new Byte3((byte)0, (byte)0, (byte)0);
		foreach (CubeEntity item in cubes)
		{
			// Each axis is tracked separately, so the min and max corners may come from different
			// cubes.
			for (int i = 0; i < 3; i++)
			{
				if (item.gridPosition[i] < min[i])
				{
					min[i] = item.gridPosition[i];
				}
				if (item.gridPosition[i] > max[i])
				{
					max[i] = item.gridPosition[i];
				}
			}
		}
		// Both results are cell corners, so the max value is the near corner of the highest cell,
		// not its far side.
		return new Vector3[2]
		{
			ScaleToWorld(min, targetType),
			ScaleToWorld(max, targetType)
		};
	}

	/// <summary>
	/// The same scan as the CubeEntity overload, reading Position instead of gridPosition.
	/// </summary>
	public static Vector3[] GetMinMaxWorldCorners(IEnumerable<CubeOrientationData> cubes, TargetType targetType)
	{
		Byte3 min = new Byte3((byte)255, (byte)255, (byte)255);
		Byte3 max = new Byte3((byte)0, (byte)0, (byte)0);
		foreach (CubeOrientationData item in cubes)
		{
			for (int i = 0; i < 3; i++)
			{
				if (item.Position[i] < min[i])
				{
					min[i] = item.Position[i];
				}
				if (item.Position[i] > max[i])
				{
					max[i] = item.Position[i];
				}
			}
		}
		return new Vector3[2]
		{
			ScaleToWorld(min, targetType),
			ScaleToWorld(max, targetType)
		};
	}
}
