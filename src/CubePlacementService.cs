/*
 * Places, tracks and removes free-standing cubes in a voxel grid outside any machine. Placement
 * checks feed SpawnCubeWithDisplacement, which may first shift every selected cube by the caster's
 * displacement (clamped by GetValidOffset) and schedule the reverse shift. SpawnCube then builds
 * the cube, snaps it to the grid and schedules a deferred removal of whatever cube sits in that
 * cell. Every created cube is registered in the grid, reserved in CubeRegistry and announced
 * through onFloatingCubeAdded. Removal clears the grid mapping and recycles the GameObject to the
 * pool, then raises either the per-cube event or the all-removed event.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

sealed class CubePlacementService : CubeEventsSource
{
	[Inject]
	internal CubeFactory CubeFactory { private get; set; }
	[Inject]
	internal CubeColorUpdaterRegistry PlacementSettings { get; private set; }
	[Inject]
	internal AppConfig CubeRegistry { private get; set; }
	[Inject]
	internal CubeCatalog CubeTypeDatabase { private get; set; }
	[Inject]
	internal IVoxelGrid CubeWorld { private get; set; }
	[Inject]
	internal CubeRotationNotifier ActionScheduler { private get; set; }
	[Inject]
	internal GameObjectPool CubeObjectPool { get; private set; }
	[Inject]
	internal CubeRotationService CubeOccupancy { private get; set; }
	[Inject]
	internal MirrorModeController SpawnTracker { private get; set; }

	/// <summary>
	/// Each event starts with an empty delegate, so raising it needs no null check even when there
	/// are no subscribers.
	/// </summary>
	event Action<CubeEntity> onFloatingCubeAdded = delegate { };
	event Action<CubeEntity> onFloatingCubeRemoved = delegate { };
	event Action onAllFloatingCubesRemoved = delegate { };

	/// <summary>
	/// Reused by DespawnActivableCubes and cleared at its start, so it holds only the matches from
	/// the latest call.
	/// </summary>
	readonly FasterList<CubeEntity> floatingCubesToDelete = new FasterList<CubeEntity>();
	/// <summary>
	/// Holds only the removal queued by the most recent SpawnCube; each spawn overwrites it after
	/// handing it to ActionScheduler.
	/// </summary>
	Action deferredAction;

	public void SubscribeSpawned(Action<CubeEntity> handler)
	{
		onFloatingCubeAdded += handler;
	}

	public void UnsubscribeSpawned(Action<CubeEntity> handler)
	{
		onFloatingCubeAdded -= handler;
	}

	public void SubscribeDespawned(Action<CubeEntity> handler)
	{
		onFloatingCubeRemoved += handler;
	}

	public void UnsubscribeDespawned(Action<CubeEntity> handler)
	{
		onFloatingCubeRemoved -= handler;
	}

	public void SubscribeAllRemoved(Action handler)
	{
		onAllFloatingCubesRemoved += handler;
	}

	public void UnsubscribeAllRemoved(Action handler)
	{
		onAllFloatingCubesRemoved -= handler;
	}

	/// <summary>
	/// Both the attachment check against the neighbouring cell and the cube type's face check
	/// against aimPos must pass; cells below y = 0 skip the attachment check.
	/// </summary>
	public bool CanPlaceCube(Int3 cubePos, Vector3 aimPos, CubeTypeID cubeTypeID)
	{
		return CanAttachAt(cubePos, aimPos) && FitsCubeBounds(aimPos, cubeTypeID);
	}

	public bool IsBlockedPlacement(Int3 cubePos, ICubeCaster cubeCaster)
	{
		Int3 safeOffset;
		// True when the cell lies in the grid and no cube stands in it, whatever the floor flag says.
		return HashIntersectsCube(cubePos, cubeCaster) || GetGhostOffset(cubePos, out safeOffset, cubeCaster);
	}

	public bool FitsCubeBounds(Vector3 aimPos, CubeTypeID cubeTypeID)
	{
		PersistentCubeData data = CubeTypeDatabase.GetCubeTypeData(cubeTypeID).cubeData;
		return CubeFaceExtensions.HasAttackFace(data, aimPos);
	}

	public bool CanPlaceOnHit(RaycastHit hit, CubeTypeID cubeTypeID)
	{
		// True when the cell beside the face hit lies in the grid.
		Int3 hashPos = CubeWorld.GetGridPositionFromHit(hit, 1);
		return CubeWorld.IsVoxelOccupied(hashPos);
	}

	/// <summary>
	/// Three outcomes. If HashIntersectsCube passes, the cube spawns in place. If the voxel
	/// conditions hold but the ghost touches the floor, all selected cubes shift by a clamped
	/// offset and the cube spawns at the shifted cell. Otherwise it returns null without spawning.
	/// </summary>
	public GameObject SpawnCubeWithDisplacement(Int3 gridPos, Int3 cubePos, Vector3 aimPos, CubeTypeID cubeid, 
				int rotationAngle, ICubeCaster cubeCaster, Quaternion rot)
	{
		if (HashIntersectsCube(gridPos, cubeCaster))
			return SpawnCube(gridPos, aimPos, cubeid, rotationAngle, TargetType.Player, rot);

		Int3 safeOffset;
		if (GetGhostOffset(gridPos, out safeOffset, cubeCaster))
		{
			// Turns the caster's displacement into per-axis corrections that bring it back inside
			// the grid; GetValidOffset holds the worked numbers.
			Int3 ghostOffset = GetValidOffset(safeOffset);
			HashSet<CubeEntity> allcubes = CubeWorld.GetSelectedObjects();
			// If the selection cannot be moved by that offset, nothing is spawned and null is
			// returned.
			if (CubeOccupancy.CanMoveCubes(allcubes, ghostOffset))
			{
				GameObject found = CubeWorld.GetVoxelObject(cubePos);
				if (found != null)
				{
					//change all cubes' hashpos
					CubeOccupancy.MoveCubes(allcubes, ghostOffset);
					// The negated offset is captured, so (2,0,-1) becomes (-2,0,1); the scheduled
					// action then undoes the shift on the selection as it stands when the action
					// runs.
					Int3 reverseOffset = new Int3(-1 * ghostOffset.x, -1 * ghostOffset.y, -1 * ghostOffset.z);
					ActionScheduler.Schedule(() => CubeOccupancy.MoveCubes(CubeWorld.GetSelectedObjects(), reverseOffset));
				}
				// gridPos is shifted even when no cube was found at cubePos and the selection was
				// left in place.
				gridPos += ghostOffset;
				return SpawnCube(gridPos, aimPos, cubeid, rotationAngle, TargetType.Player, rot);
			}
		}

		return null;
	}

	/// <summary>
	/// Takes the cube type and rotation index from PlacementSettings; the index becomes the angle
	/// in degrees later passed to RotateAround.
	/// </summary>
	public GameObject PlaceCubeFromCaster(Int3 gridPos, Int3 cubePos, Vector3 aimPos, ICubeCaster cubeCaster, Quaternion rot)
	{
		if (!CanPlaceCube(cubePos, aimPos, PlacementSettings.GetCubeType())) return null;

		return SpawnCubeWithDisplacement(gridPos, cubePos, aimPos, PlacementSettings.GetCubeType(), PlacementSettings.GetIndex(), cubeCaster, rot);
	}

	public GameObject GetCubeAtHit(RaycastHit hit)
	{
		// Same hit-to-grid lookup as CanPlaceOnHit but with -1 instead of 1, returning whatever
		// GameObject the grid has registered for that cell.
		Int3 hashPos = CubeWorld.GetGridPositionFromHit(hit, -1);
		return CubeWorld.GetVoxelObject(hashPos);
	}

	/// <summary>
	/// The grid entry is cleared and the GameObject recycled first, then subscribers are notified,
	/// then the type is released in CubeRegistry, balancing the ReserveOne done at creation.
	/// </summary>
	public void RemoveCube(CubeEntity cube)
	{
		CubeTypeID cubeType = RemoveBlueprintElementMapping(cube);
		onFloatingCubeRemoved(cube);
		CubeRegistry.Release(cubeType);
	}

	public void DespawnAllCubes()
	{
		// A copy is walked so the loop sees a fixed set while grid entries are cleared.
		List<CubeEntity> allCubes = new List<CubeEntity>(CubeWorld.GetSelectedObjects());
		for(int i = 0; i < allCubes.Count; ++i)
		{
			CubeEntity cube = allCubes[i];
			// Only clears the grid and the pool; unlike RemoveCube it neither raises per-cube
			// events nor releases the type in CubeRegistry.
			RemoveBlueprintElementMapping(cube);
		}
		
		// Inform that all cubes were cleared instead of single cube messaging
		if(allCubes.Count > 0)
		{
			onAllFloatingCubesRemoved();
		}
	}

	public void DespawnCubesCopy()
	{
		// The copy is taken for the same reason as in DespawnAllCubes; here each cube goes through
		// RemoveCube, so each one raises a removed event and releases its type.
		List<CubeEntity> allCubes = new List<CubeEntity>(CubeWorld.GetSelectedObjects());
		foreach (var cube in allCubes)
		{
			RemoveCube(cube);
		}
	}

	public void DespawnActivableCubes(Int32 itemIndex)
	{
		floatingCubesToDelete.FastClear();
		
		HashSet<CubeEntity> allCubes = CubeWorld.GetSelectedObjects();
		foreach(CubeEntity cube in allCubes)
		{
			PersistentCubeData cubeData = cube.GetCubeData();
			// Cubes without an item descriptor are skipped; a match needs both the activable flag
			// and an item key equal to itemIndex.
			if(cubeData.itemDescriptor != null && cubeData.itemDescriptor.isActivable && ItemKeys.ToItemKey(cubeData.itemDescriptor) == itemIndex)
			{
				floatingCubesToDelete.Add(cube);
			}
		}
		// Cleaning up the cubes in a second loop to avoid handling concurrency issues
		foreach(CubeEntity cube in floatingCubesToDelete)
		{
			RemoveCube(cube);
		}
	}

	/// <summary>
	///  creates a cube in the floating cube collection
	/// </summary>
	public GameObject InstantiateCube(Int3 structPos, CubeTypeID cubeid, Quaternion rot, TargetType targetType, byte paletteIndex, ColorSchemeData colorScheme)
	{
		// Unlike the private overload, colour and palette come from the arguments and the rotation
		// is used unchanged.
		GameObject newCube = CubeFactory.CreateCube(cubeid, TargetGridMath.ToWorldPosition(structPos, targetType), rot, targetType);
		Vector3 pos = newCube.transform.position;
		// Snaps the world position to a 0.1 grid by scaling by 10, rounding and dividing back; for
		// example x = 1.234 becomes 12.34, then 12, then 1.2.
		pos *= (int)10.0f;
		pos.Set(
			(int) Mathf.Round(pos.x),
			(int) Mathf.Round(pos.y),
			(int) Mathf.Round(pos.z));
		newCube.transform.position = new Vector3(pos.x / 10.0f, pos.y / 10.0f, pos.z / 10.0f);
		var cubeGroup = new CubeGroup();
		// The orientation index is derived from the final transform rotation, so it must come
		// after the position and rotation are set.
		var cubeInstance = new CubeEntity(newCube.GetComponent<CubeInstance>(), cubeGroup, CubeTypeDatabase.GetCubeTypeData(cubeid).cubeData, (Byte3)structPos, CubeOrientationData.FindOrientationIndex(newCube.transform.rotation));
		cubeGroup.AddCube(cubeInstance);
		cubeGroup.IsPartOfMachine = false; //special cube

		// Current health starts at the type's full health.
		cubeInstance.MaxHealth = cubeInstance.currentHealth = CubeTypeDatabase.GetCubeHealth(cubeid.ID);
		CubeWorld.RegisterVoxelObject((Byte3)structPos, cubeInstance, newCube);
		// Reserves one of this type; RemoveCube releases it again.
		CubeRegistry.ReserveOne(cubeid);

		cubeInstance.ColorScheme = colorScheme;
		cubeInstance.PaletteIndex = paletteIndex;

		onFloatingCubeAdded(cubeInstance);

		return newCube;
	}

	public void RemoveUnknownCubes(MachineModel machine)
	{
		// Count is re-read on each pass, so removals shorten the loop.
		for (int i = 0; i < machine.GetCubes().GetCount(); i++)
		{
			CubeOrientationData cube = machine.GetCubes()[i];
			if (!CubeTypeDatabase.ContainsCubeType((CubeTypeID)cube.Key))
			{
				// The post-decrement keeps i on the element that slides into the removed slot;
				// removing index 3 sets i to 2, and the loop's increment revisits index 3.
				machine.GetCubes().RemoveAt(i--);
			}
		}
	}

	internal GameObject SpawnCube(Int3 cubePosition, Vector3 aimPos, CubeTypeID cubeTypeId, int rotationAngle, TargetType targetType, Quaternion rot)
	{
		// An unknown cube type yields null, with nothing created or scheduled.
		if (!CubeTypeDatabase.ContainsCubeType(cubeTypeId)) return null;

		GameObject newCube = InstantiateCube((Byte3)cubePosition, cubeTypeId, rotationAngle, rot, targetType);
		if (newCube != null)
		{
			// When run, the action removes whatever cube is registered at this cell at that time;
			// an empty cell is left alone.
			deferredAction = ()=>
			{
				GridCellView cell = CubeWorld.GetCellView((Byte3)cubePosition);
				if (cell != null)
				{
					RemoveCube(cell.GetTarget());
				}
			};
			ActionScheduler.Schedule(deferredAction);
		}

		return newCube;
	}

	GameObject InstantiateCube(Byte3 structPos, CubeTypeID cubeTypeId, int rotationAngle, Quaternion rot, TargetType targetType)
	{
		GameObject newCube = CubeFactory.CreateCube(cubeTypeId, TargetGridMath.ToWorldPosition(structPos, targetType), rot, targetType);
		Vector3 pos = newCube.transform.position;
		// Euler angles are read before any snapping and rounded to the nearest quarter turn; for
		// example 89.6 degrees gives 0.9956, rounds to 1, and becomes 90.
		Vector3 euler = newCube.transform.rotation.eulerAngles;
		pos *= (int)10.0f;
		pos.Set(
			(int) Mathf.Round(pos.x),
			(int) Mathf.Round(pos.y),
			(int) Mathf.Round(pos.z));
		newCube.transform.position = new Vector3(pos.x / 10.0f, pos.y / 10.0f, pos.z / 10.0f);
		euler.x = Mathf.RoundToInt(euler.x / 90f);
		euler.y = Mathf.RoundToInt(euler.y / 90f);
		euler.z = Mathf.RoundToInt(euler.z / 90f);
		newCube.transform.rotation = Quaternion.Euler(euler.x * 90f, euler.y * 90f, euler.z * 90f);
		// The local up axis is rounded to whole components so the extra rotation turns about a
		// grid axis; for example (0.0001, 0.9999, 0) becomes (0, 1, 0).
		Vector3 up = newCube.transform.up;
		up = new Vector3(Mathf.RoundToInt(up.x), Mathf.RoundToInt(up.y), Mathf.RoundToInt(up.z));
		// rotationAngle is applied in degrees about the cube's own position, after the
		// quarter-turn snap.
		newCube.transform.RotateAround(newCube.transform.position, up, rotationAngle);

		var cubeGroup = new CubeGroup();
		var newCubeInstance = new CubeEntity(newCube.GetComponent<CubeInstance>(), cubeGroup,
			CubeTypeDatabase.GetCubeTypeData(cubeTypeId).cubeData, structPos, CubeOrientationData.FindOrientationIndex(newCube.transform.rotation));
		
		cubeGroup.AddCube(newCubeInstance);
		cubeGroup.IsPartOfMachine = false; //special cube

		newCubeInstance.MaxHealth = newCubeInstance.currentHealth = CubeTypeDatabase.GetCubeHealth(cubeTypeId.ID);

		CubeWorld.RegisterVoxelObject(structPos, newCubeInstance, newCube);

		CubeRegistry.ReserveOne(cubeTypeId);
		
		// The colour scheme and palette index come from PlacementSettings, not from the caller.
		newCubeInstance.ColorScheme = PlacementSettings.GetCube();
		newCubeInstance.PaletteIndex = PlacementSettings.GetLevel();
		
		onFloatingCubeAdded(newCubeInstance);
		
		return newCube;
	}

	/// <summary>
	/// Per axis, a negative value maps to its magnitude, a value at or past the grid size maps to
	/// size minus value minus one, and anything in range maps to 0. With size 10, -2 gives 2, 12
	/// gives -3 and 4 gives 0.
	/// </summary>
	Int3 GetValidOffset(Int3 offset)
	{
		Vector3 validOffset = Vector3.zero;
		Byte3 gridSize = CubeWorld.GetGridSize();
		if (offset.x < 0)
		{
			validOffset.x = offset.x * -1f;
		}
		else if (offset.x >= gridSize.x)
		{
			validOffset.x = gridSize.x - (offset.x + 1f);
		}
		if (offset.y < 0)
		{
			validOffset.y = offset.y * -1f;
		}
		else if (offset.y >= gridSize.y)
		{
			validOffset.y = gridSize.y - (offset.y + 1f);
		}
		if (offset.z < 0)
		{
			validOffset.z = offset.z * -1f;
		}
		else if (offset.z >= gridSize.z)
		{
			validOffset.z = gridSize.z - (offset.z + 1f);
		}
		return new Int3(validOffset);
	}

	CubeTypeID RemoveBlueprintElementMapping(CubeEntity cube)
	{
		// The grid is read before its entry is cleared, because the cleared entry no longer yields
		// the GameObject.
		GameObject cubeGameObj = CubeWorld.GetVoxelObject(cube.gridPosition);
		CubeWorld.RegisterVoxelObject(cube.gridPosition, null, null);
		// The GameObject's name is passed as the pool key, then the object is deactivated.
		CubeObjectPool.Recycle(cubeGameObj, cubeGameObj.name);
		cubeGameObj.SetActive(false);
		CubeTypeID cubeType = cube.GetCubeData().cubeType;
		return cubeType;
	}

	bool CanAttachAt(Int3 cubePos, Vector3 aimPos)
	{
		if (IsBelowFloor(cubePos))
		{
			return true;
		}
		// No cell at cubePos means there is no existing cube to attach to.
		GridCellView cell = CubeWorld.GetCellView(cubePos);
		if (cell == null)
		{
			return false;
		}
		Transform cellTransform = cell.GetGameObject().transform;
		if (cellTransform != null)
		{
			Quaternion cellRotation = CubeOrientationData.GetOrientation(cell.GetTarget().orientation);
			// Offset from the cell to cubePos in the cell cube's local frame; for example cubePos
			// (3,1,2) against cell (3,0,2) gives (0,1,0) before the inverse orientation is
			// applied.
			Vector3 localOffset = Quaternion.Inverse(cellRotation) * (cubePos - (Int3)cell.GetCellPosition()).ToVector3();
			return CubeFaceExtensions.HasConnectionPoint(cell.GetTarget().GetCubeData(), cellTransform.rotation, aimPos, localOffset);
		}
		return true;
	}

	bool IsBelowFloor(Int3 cubePos)
	{
		// Only y is checked; a negative x or z does not count.
		return cubePos.y < 0;
	}

	/// <summary>
	/// Returns true only when the cell IsVoxelOccupied, IsVoxelEmpty is false and the caster's
	/// ghost does not touch the floor.
	/// </summary>
	bool HashIntersectsCube(Int3 cubePos, ICubeCaster cubeCaster)
	{
		if (CubeWorld.IsVoxelOccupied(cubePos))
		{
			bool isFree = !CubeWorld.IsVoxelEmpty(cubePos);
			if (isFree)
			{
				// A free cell takes the cube where it is unless the ghost touches the floor.
				return !cubeCaster.ghostIntersectsFloor;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses the same voxel condition as HashIntersectsCube but ignores the floor flag; on success
	/// safeOffset is the caster's displacement, otherwise it is a zero Int3.
	/// </summary>
	bool GetGhostOffset(Int3 cubePos, out Int3 safeOffset, ICubeCaster cubeCaster)
	{
		safeOffset = new Int3();
		if (CubeWorld.IsVoxelOccupied(cubePos) && !CubeWorld.IsVoxelEmpty(cubePos))
		{
			safeOffset = cubeCaster.displacement;
			return true;
		}
		return false;
	}
}
