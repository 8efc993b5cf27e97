/*
 * Gives a cube's integer voxel bounds relative to its grid position, rotated to the cube's current
 * orientation. The first cube of each type goes to BuildBounds. BuildBounds merges the voxel
 * ranges of the colliders on the voxel object at that cube's position, makes them relative and
 * rotates them back into the unrotated frame. The result is cached per type, and GetBounds rotates
 * the cached value by each cube's own orientation.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubeBoundsCache
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IVoxelGrid prefabFactory;

	private Dictionary<CubeTypeID, IntBoundsData> boundsByType = new Dictionary<CubeTypeID, IntBoundsData>();

	[Inject]
	public IVoxelGrid PrefabFactory
	{
		private get
		{
			return prefabFactory;
		}
		set
		{
			prefabFactory = value;
		}
	}

	public IntBoundsData GetBounds(CubeEntity cube)
	{
		CubeTypeID cubeType = cube.GetCubeData().cubeType;
		// Only the first cube seen of a type is measured; later cubes of that type reuse its
		// result.
		if (!this.boundsByType.ContainsKey(cubeType))
		{
			this.BuildBounds(cubeType, cube);
		}
		IntBoundsData bounds = new IntBoundsData(this.boundsByType[cubeType]);
		Quaternion quaternion = CubeOrientationData.GetOrientation(cube.orientation);
		bounds.MinBounds = new Int3(quaternion * bounds.MinBounds.ToVector3());
		bounds.MaxBounds = new Int3(quaternion * bounds.MaxBounds.ToVector3());
		return bounds;
	}

	private void BuildBounds(CubeTypeID cubeType, CubeEntity cube)
	{
		GameObject cubePrefabObject = this.PrefabFactory.GetVoxelObject(cube.gridPosition);
		Collider[] componentsInChildren = cubePrefabObject.GetComponentsInChildren<Collider>();
		IntBoundsData bounds = new IntBoundsData();
		foreach (Collider collider in componentsInChildren)
		{
			Int3 min;
			Int3 max;
			TargetGridMath.GetVoxelRange(collider.bounds, TargetType.Player, out min, out max);
			for (int j = 0; j < 3; j++)
			{
				// On each axis, widens the running range to the union of every collider's voxel
				// range.
				bounds.MinBounds[j] = Mathf.Min(bounds.MinBounds[j], min[j]);
				bounds.MaxBounds[j] = Mathf.Max(bounds.MaxBounds[j], max[j]);
			}
		}
		// Subtracting the grid position turns absolute voxel coordinates into offsets from the
		// cube.
		bounds.MinBounds -= (Int3)cube.gridPosition;
		bounds.MaxBounds -= (Int3)cube.gridPosition;
		// The inverse rotation stores bounds in the unrotated frame, so one entry serves every
		// orientation of the type.
		Quaternion quaternion = Quaternion.Inverse(CubeOrientationData.GetOrientation(cube.orientation));
		bounds.MinBounds = new Int3(quaternion * bounds.MinBounds.ToVector3());
		bounds.MaxBounds = new Int3(quaternion * bounds.MaxBounds.ToVector3());
		this.boundsByType[cubeType] = bounds;
	}
}
