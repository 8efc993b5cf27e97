/*
 * Walks a ray cell by cell through a target's voxel grid using a 3D Bresenham line.
 * FindFirstCubeAlongRay converts a physics hit into grid-local voxel coordinates, resolves the
 * target ID and grid, and returns the first occupied cell within the remaining range.
 * CollectCubesAlongRay walks from a given cell and gathers cubes until their summed health reaches
 * a budget, recording each cube's leftover health. Both pick the axis with the largest delta as
 * the driver and step the other two axes when their error terms turn positive.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class VoxelRaycast
{
	public static bool FindFirstCubeAlongRay(RaycastHit hit, Vector3 origin, Vector3 direction, float range, WeaponTargetMap targetMap, AiTeamService teamService, TargetType targetType, Byte3? startCell, ref Byte3 hitCell, ref int targetId, ref IVoxelGrid grid)
	{
		// When no rigidbody is found for the hit collider, the search fails with targetId set to
		// -1.
		Rigidbody rigidbody = TransformUtility.peu(hit.collider.transform);
		if (rigidbody == null)
		{
			targetId = -1;
			return false;
		}
		Vector3 normalized = direction.normalized;
		GameObject go = TransformUtility.GetRoot(rigidbody.transform);
		// The ID and the grid are both looked up as a player target, while targetType only affects
		// the voxel scaling.
		targetId = teamService.GetTargetId(TargetType.Player, go);
		Quaternion quaternion = Quaternion.Inverse(rigidbody.rotation);
		// The hit point is pushed 0.02 units along the ray so the start lies past the hit surface.
		// It is then moved into the rigidbody's local frame by subtracting its position and
		// undoing its rotation.
		Vector3 point = quaternion * (normalized * 0.02f + hit.point - rigidbody.position);
		Vector3 start = TargetGridMath.ScaleToVoxel(point, targetType);
		Vector3 localDirection = quaternion * direction.normalized;
		// The grid is returned through its ref parameter even when no cell is hit.
		grid = targetMap.Get(TargetType.Player, targetId);
		// Only the range left after the hit is walked. For example, a range of 100 with the hit 30
		// units from the origin leaves 70 world units, which are then converted to voxel units.
		float remaining = TargetGridMath.ScaleToVoxel(range - Vector3.Distance(origin, hit.point), targetType);
		Vector3 end = start + localDirection * remaining;
		Int3 cell = new Int3(Mathf.FloorToInt(start.x), Mathf.FloorToInt(start.y), Mathf.FloorToInt(start.z));
		Int3 endCell = new Int3(Mathf.FloorToInt(end.x), Mathf.FloorToInt(end.y), Mathf.FloorToInt(end.z));
		int deltaX = endCell.x - cell.x;
		int deltaY = endCell.y - cell.y;
		int deltaZ = endCell.z - cell.z;
		int absX = Mathf.Abs(deltaX);
		int absY = Mathf.Abs(deltaY);
		int absZ = Mathf.Abs(deltaZ);
		// Doubled deltas keep the error arithmetic in whole steps. Each error starts at twice the
		// minor delta minus the major delta.
		int doubleX = absX << 1;
		int doubleY = absY << 1;
		int doubleZ = absZ << 1;
		// A zero delta still gets a step of +1, but it never moves, because its error starts at or
		// below zero and gains nothing per step.
		int stepX = (deltaX >= 0) ? 1 : -1;
		int stepY = (deltaY >= 0) ? 1 : -1;
		int stepZ = (deltaZ >= 0) ? 1 : -1;
		// The axis with the largest delta drives the loop. When two deltas tie for largest, the
		// earlier axis in x, y, z order drives it.
		if (absX >= absY && absX >= absZ)
		{
			// For example, with delta (4,2,0), errorY starts at 0 and the loop checks (0,0),
			// (1,0), (2,1) and (3,1), raising y after every second x step.
			float errorY = (float)doubleY - (float)absX;
			float errorZ = (float)doubleZ - (float)absX;
			// The walk stops after the full delta or after as many steps as the grid is wide on
			// that axis, whichever comes first. The end cell is only checked when it is the start cell.
			for (int i = 0; i < Mathf.Max(absX, 1) && i < grid.GetGridSize().x; i++)
			{
				// A null view, or a view without a target, counts as empty and the walk continues.
				GridCellView view = grid.GetCellView(cell);
				if (view != null && view.GetTarget() != null)
				{
					hitCell = view.GetCellPosition();
					return true;
				}
				if (errorY > 0f)
				{
					cell.y += stepY;
					errorY -= (float)doubleX;
				}
				if (errorZ > 0f)
				{
					cell.z += stepZ;
					errorZ -= (float)doubleX;
				}
				errorY += (float)doubleY;
				errorZ += (float)doubleZ;
				cell.x += stepX;
			}
		}
		else if (absY > absX && absY >= absZ)
		{
			float errorX = (float)doubleX - (float)absY;
			float errorZ = (float)doubleZ - (float)absY;
			// A zero absY would give no iterations, but this branch needs absY greater than absX,
			// so absY is at least 1.
			for (int j = 0; j < absY && j < grid.GetGridSize().y; j++)
			{
				GridCellView view = grid.GetCellView(cell);
				if (view != null && view.GetTarget() != null)
				{
					hitCell = view.GetCellPosition();
					return true;
				}
				if (errorX > 0f)
				{
					cell.x += stepX;
					errorX -= (float)doubleY;
				}
				if (errorZ > 0f)
				{
					cell.z += stepZ;
					errorZ -= (float)doubleY;
				}
				errorX += (float)doubleX;
				errorZ += (float)doubleZ;
				cell.y += stepY;
			}
		}
		else if (absZ > absX && absZ > absY)
		{
			float errorX = (float)doubleX - (float)absZ;
			float errorY = (float)doubleY - (float)absZ;
			for (int k = 0; k < absZ && k < grid.GetGridSize().z; k++)
			{
				GridCellView view = grid.GetCellView(cell);
				if (view != null && view.GetTarget() != null)
				{
					hitCell = view.GetCellPosition();
					return true;
				}
				if (errorX > 0f)
				{
					cell.x += stepX;
					errorX -= (float)doubleZ;
				}
				if (errorY > 0f)
				{
					cell.y += stepY;
					errorY -= (float)doubleZ;
				}
				errorX += (float)doubleX;
				errorY += (float)doubleY;
				cell.z += stepZ;
			}
		}
		return false;
	}

	public static void CollectCubesAlongRay(Byte3 start, IVoxelGrid grid, int maxCubes, Vector3 direction, float distance, ref Dictionary<CubeEntity, int> results)
	{
		Int3 cell = new Int3((int)start.x, (int)start.y, (int)start.z);
		// The end point adds direction times distance directly, with none of the voxel scaling
		// used in FindFirstCubeAlongRay.
		Vector3 end = start.ToVector3() + direction * distance;
		Int3 endCell = new Int3(Mathf.FloorToInt(end.x), Mathf.FloorToInt(end.y), Mathf.FloorToInt(end.z));
		int deltaX = endCell.x - cell.x;
		int deltaY = endCell.y - cell.y;
		int deltaZ = endCell.z - cell.z;
		int absX = Mathf.Abs(deltaX);
		int absY = Mathf.Abs(deltaY);
		int absZ = Mathf.Abs(deltaZ);
		int doubleX = absX * 2;
		int doubleY = absY * 2;
		int doubleZ = absZ * 2;
		int stepX = (deltaX >= 0) ? 1 : -1;
		int stepY = (deltaY >= 0) ? 1 : -1;
		int stepZ = (deltaZ >= 0) ? 1 : -1;
		int collected = 0;
		// The tie case behaves as in FindFirstCubeAlongRay.
		if (absX >= absY && absX >= absZ)
		{
			float errorY = (float)doubleY - (float)absX;
			float errorZ = (float)doubleZ - (float)absX;
			Byte3 gridSize = grid.GetGridSize();
			int step = 0;
			int limit = gridSize.x;
			while (step < Mathf.Max(absX, 1) && step < limit)
			{
				GridCellView view = grid.GetCellView(cell);
				// A cube already in results is skipped, so a cube met in more than one cell is
				// consumed only once.
				if (view != null && view.GetTarget() != null && !results.ContainsKey(view.GetTarget()))
				{
					VoxelRaycast.ConsumeCube(view.GetTarget(), maxCubes, ref collected, ref results);
					// With maxCubes 0, the first cube is recorded at full health and the walk
					// returns immediately.
					if (collected == maxCubes)
					{
						return;
					}
				}
				if (errorY > 0f)
				{
					cell.y += stepY;
					errorY -= (float)doubleX;
				}
				if (errorZ > 0f)
				{
					cell.z += stepZ;
					errorZ -= (float)doubleX;
				}
				errorY += (float)doubleY;
				errorZ += (float)doubleZ;
				cell.x += stepX;
				step++;
			}
		}
		else if (absY > absX && absY >= absZ)
		{
			float errorX = (float)doubleX - (float)absY;
			float errorZ = (float)doubleZ - (float)absY;
			Byte3 gridSize = grid.GetGridSize();
			int step = 0;
			int limit = gridSize.y;
			while (step < absY && step < limit)
			{
				GridCellView view = grid.GetCellView(cell);
				if (view != null && view.GetTarget() != null && !results.ContainsKey(view.GetTarget()))
				{
					VoxelRaycast.ConsumeCube(view.GetTarget(), maxCubes, ref collected, ref results);
					if (collected == maxCubes)
					{
						return;
					}
				}
				if (errorX > 0f)
				{
					cell.x += stepX;
					errorX -= (float)doubleY;
				}
				if (errorZ > 0f)
				{
					cell.z += stepZ;
					errorZ -= (float)doubleY;
				}
				errorX += (float)doubleX;
				errorZ += (float)doubleZ;
				cell.y += stepY;
				step++;
			}
		}
		else if (absZ > absX && absZ > absY)
		{
			float errorX = (float)doubleX - (float)absZ;
			float errorY = (float)doubleY - (float)absZ;
			Byte3 gridSize = grid.GetGridSize();
			int step = 0;
			int limit = gridSize.z;
			while (step < absZ && step < limit)
			{
				GridCellView view = grid.GetCellView(cell);
				if (view != null && view.GetTarget() != null && !results.ContainsKey(view.GetTarget()))
				{
					VoxelRaycast.ConsumeCube(view.GetTarget(), maxCubes, ref collected, ref results);
					if (collected == maxCubes)
					{
						return;
					}
				}
				if (errorX > 0f)
				{
					cell.x += stepX;
					errorX -= (float)doubleZ;
				}
				if (errorY > 0f)
				{
					cell.y += stepY;
					errorY -= (float)doubleZ;
				}
				errorX += (float)doubleX;
				errorY += (float)doubleY;
				cell.z += stepZ;
				step++;
			}
		}
	}

	/// <summary>
	/// Takes as much of the cube's health as the remaining budget allows and stores what is left.
	/// For example, with a budget of 10, 6 already collected and a cube at health 7, it takes 4,
	/// collected becomes 10 and 3 is stored. Add would throw on a repeated cube, which is why
	/// callers check ContainsKey first.
	/// </summary>
	private static void ConsumeCube(CubeEntity cube, int maxCubes, ref int collected, ref Dictionary<CubeEntity, int> results)
	{
		int available = cube.currentHealth;
		int taken = Mathf.Min(available, maxCubes - collected);
		collected += taken;
		results.Add(cube, available - taken);
	}
}
