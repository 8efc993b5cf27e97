using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Moves cubes of the robot in the garage by an offset in the grid, as the robot is nudged,
/// centred or shifted to make room. A move is allowed when every cube lands inside the grid on a
/// cell that is free or that another moving cube leaves. Listeners hear of the offset of each move
/// and of the cubes that moved.
/// </summary>
internal sealed class CubeRotationService
{
	private Action<Int3> gridChanged = delegate { };
	private Action<HashSet<CubeEntity>> cubesMoved = delegate { };

	[Inject]
	internal IVoxelGrid Grid { private get; set; }

	public bool CanMoveCubes(HashSet<CubeEntity> cubes, Int3 offset)
	{
		HashSet<Byte3> leaving = new HashSet<Byte3>();
		foreach (CubeEntity cube in cubes)
		{
			leaving.Add(cube.gridPosition);
		}
		Byte3 size = Grid.GetGridSize();
		foreach (CubeEntity cube in cubes)
		{
			Int3 target = (Int3)cube.gridPosition + offset;
			if (target.x < 0 || target.y < 0 || target.z < 0 || target.x >= size.x || target.y >= size.y || target.z >= size.z)
			{
				return false;
			}
			Byte3 cell = (Byte3)target;
			if (Grid.IsVoxelEmpty(cell) && !leaving.Contains(cell))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Every cube leaves its cell before any takes its new one, so cubes can move into each other's
	/// cells.
	/// </summary>
	public void MoveCubes(HashSet<CubeEntity> cubes, Int3 offset)
	{
		List<CubeEntity> moving = new List<CubeEntity>(cubes);
		List<GameObject> objects = new List<GameObject>();
		for (int i = 0; i < moving.Count; i++)
		{
			GameObject cubeObject = Grid.GetVoxelObject(moving[i].gridPosition);
			objects.Add(cubeObject);
			Grid.UnregisterVoxelObject(moving[i].gridPosition, moving[i], cubeObject);
		}
		for (int i = 0; i < moving.Count; i++)
		{
			CubeEntity cube = moving[i];
			cube.gridPosition = (Byte3)((Int3)cube.gridPosition + offset);
			if (objects[i] != null)
			{
				objects[i].transform.localPosition = TargetGridMath.ToWorldPosition(cube.gridPosition, TargetType.Player);
			}
			Grid.RegisterVoxelObject(cube.gridPosition, cube, objects[i]);
		}
		gridChanged(offset);
		cubesMoved(cubes);
	}


	public void AddSelectionListener(Action<Int3> listener) { gridChanged += listener; }
	public void RemoveSelectionListener(Action<Int3> listener) { gridChanged -= listener; }
	public void aepu(Action<Int3> listener) { gridChanged += listener; }
	public void aepv(Action<Int3> listener) { gridChanged -= listener; }
	public void aepw(Action<HashSet<CubeEntity>> listener) { cubesMoved += listener; }
	public void aepx(Action<HashSet<CubeEntity>> listener) { cubesMoved -= listener; }
}
