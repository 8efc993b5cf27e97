using System;
using System.Collections;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using UnityEngine;

/// <summary>
/// The grid of a machine's cubes: the cell of each cube with the object that shows it. Every
/// registered cube is among the selected objects; those still standing are also highlighted, and a
/// cube destroyed in a battle leaves the highlighted ones but keeps its cell. Listeners hear of each
/// cube added to, removed from or changed in the grid.
/// </summary>
internal sealed class CubeRegistry : IVoxelGrid
{
	private readonly Dictionary<Byte3, GridCellView> cells = new Dictionary<Byte3, GridCellView>();
	private readonly HashSet<CubeEntity> selected = new HashSet<CubeEntity>();
	private readonly HashSet<CubeEntity> highlighted = new HashSet<CubeEntity>();
	private readonly Byte3 gridSize = new Byte3(49, 49, 49);

	private event Action<Byte3, GridCellView> added;
	private event Action<Byte3, GridCellView> removed;
	private event Action<Byte3, uint> changed;

	public GameObject GetVoxelObject(Int3 position)
	{
		return GetVoxelObject((Byte3)position);
	}

	public GameObject GetVoxelObject(Byte3 position)
	{
		GridCellView cell = GetCellView(position);
		return cell == null ? null : cell.GetGameObject();
	}

	public GridCellView GetCellView(Int3 position)
	{
		return GetCellView((Byte3)position);
	}

	/// <summary>
	/// Null for a cell with no cube.
	/// </summary>
	public GridCellView GetCellView(Byte3 position)
	{
		GridCellView cell;
		cells.TryGetValue(position, out cell);
		return cell;
	}

	public void RegisterVoxelObject(Byte3 position, CubeEntity cube, GameObject cubeObject)
	{
		if (cube == null)
		{
			RemoveVoxelAt(position);
			return;
		}
		GridCellView cell = new GridCellView(cubeObject, cube, position, true);
		cells[position] = cell;
		selected.Add(cube);
		highlighted.Add(cube);
		if (added != null)
		{
			added(position, cell);
		}
	}

	public void UnregisterVoxelObject(Byte3 position, CubeEntity cube, GameObject cubeObject)
	{
		RemoveVoxelAt(position);
	}

	public void RemoveVoxelAt(Byte3 position)
	{
		GridCellView cell;
		if (!cells.TryGetValue(position, out cell))
		{
			return;
		}
		cells.Remove(position);
		selected.Remove(cell.GetTarget());
		highlighted.Remove(cell.GetTarget());
		if (removed != null)
		{
			removed(position, cell);
		}
	}

	/// <summary>
	/// Puts the cube in the cell in place of what was there.
	/// </summary>
	public void ReplaceVoxelObject(Byte3 position, CubeEntity cube, GameObject cubeObject)
	{
		GridCellView old;
		if (cells.TryGetValue(position, out old))
		{
			selected.Remove(old.GetTarget());
			highlighted.Remove(old.GetTarget());
		}
		cells[position] = new GridCellView(cubeObject, cube, position, true);
		selected.Add(cube);
		highlighted.Add(cube);
		if (changed != null)
		{
			changed(position, (uint)cube.GetCubeData().cubeType);
		}
	}

	/// <summary>
	/// Whether the cell lies in the grid, where a cube may stand; IsVoxelEmpty tells whether a cube
	/// stands in it. A robot's cube is spawned, and a cube placed, only where the first holds and
	/// the second does not.
	/// </summary>
	public bool IsVoxelOccupied(Int3 position) { return position.x >= 0 && position.y >= 0 && position.z >= 0 && IsVoxelOccupied((Byte3)position); }
	public bool IsVoxelOccupied(Byte3 position) { return position.x < gridSize.x && position.y < gridSize.y && position.z < gridSize.z; }
	public bool IsVoxelEmpty(Int3 position) { return IsVoxelEmpty((Byte3)position); }
	public bool IsVoxelEmpty(Byte3 position) { return cells.ContainsKey(position); }

	/// <summary>
	/// The cell of the cube that was hit, or, for an offset of 1, the cell next to it across the
	/// face that was hit.
	/// </summary>
	public Int3 GetGridPositionFromHit(RaycastHit hit, int offset)
	{
		Int3 cell = TargetGridMath.ToVoxelCoord(hit.point - hit.normal * 0.01f, TargetType.Player);
		Vector3 normal = hit.normal;
		return cell + new Int3(Mathf.RoundToInt(normal.x) * offset, Mathf.RoundToInt(normal.y) * offset, Mathf.RoundToInt(normal.z) * offset);
	}

	/// <summary>
	/// The cell of the cube under the pointer; the first cell when the pointer is over none.
	/// </summary>
	public Byte3 GetHoveredVoxel()
	{
		RaycastHit hit;
		if (Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
		{
			return (Byte3)GetGridPositionFromHit(hit, 0);
		}
		return new Byte3(0, 0, 0);
	}

	public void SetVoxelsVisible(bool visible)
	{
		foreach (GridCellView cell in cells.Values)
		{
			if (cell.GetGameObject() != null)
			{
				cell.GetGameObject().SetActive(visible);
			}
		}
	}

	public Byte3 GetGridSize()
	{
		return gridSize;
	}

	public HashSet<CubeEntity> GetSelectedObjects()
	{
		return selected;
	}

	public HashSet<CubeEntity> GetHighlightedObjects()
	{
		return highlighted;
	}

	public void SelectObject(CubeEntity cube)
	{
		highlighted.Add(cube);
	}

	public void DeselectObject(CubeEntity cube)
	{
		highlighted.Remove(cube);
	}

	public int GetVoxelCount()
	{
		return cells.Count;
	}

	/// <summary>
	/// The object of the cube in the cell, and the objects under it that draw something.
	/// </summary>
	public List<GameObject> GetVoxelRenderers(Byte3 position, bool includeSelf, bool includeChildren)
	{
		List<GameObject> result = new List<GameObject>();
		GameObject cubeObject = GetVoxelObject(position);
		if (cubeObject == null)
		{
			return result;
		}
		if (includeSelf)
		{
			result.Add(cubeObject);
		}
		if (includeChildren)
		{
			Renderer[] renderers = cubeObject.GetComponentsInChildren<Renderer>(true);
			for (int i = 0; i < renderers.Length; i++)
			{
				if (renderers[i].gameObject != cubeObject)
				{
					result.Add(renderers[i].gameObject);
				}
			}
		}
		return result;
	}

	public MachineModel GetMachineModel()
	{
		return MachineModel.FromCubeEntities(selected);
	}

	/// <summary>
	/// How far the machine's cubes must move to be centred on the grid, in cells: the middle cell
	/// less the robot's middle. The model is this grid's, so its cubes are the grid's own.
	/// </summary>
	public Vector3 GetModelCentre(MachineModel model)
	{
		if (selected.Count == 0)
		{
			return Vector3.zero;
		}
		Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		foreach (CubeEntity cube in selected)
		{
			Vector3 position = new Vector3(cube.gridPosition.x, cube.gridPosition.y, cube.gridPosition.z);
			min = Vector3.Min(min, position);
			max = Vector3.Max(max, position);
		}
		Vector3 gridCentre = new Vector3(gridSize.x - 1, gridSize.y - 1, gridSize.z - 1) * 0.5f;
		return gridCentre - (min + max) * 0.5f;
	}

	/// <summary>
	/// Waits a frame for the cubes' objects to be placed, then gives the bounds of all that they
	/// draw.
	/// </summary>
	public IEnumerator CalculateBoundsAsync(Action<Bounds> onComplete)
	{
		yield return null;
		Bounds bounds = new Bounds();
		bool first = true;
		foreach (GridCellView cell in cells.Values)
		{
			if (cell.GetGameObject() == null)
			{
				continue;
			}
			Renderer[] renderers = cell.GetGameObject().GetComponentsInChildren<Renderer>();
			for (int i = 0; i < renderers.Length; i++)
			{
				if (first)
				{
					bounds = renderers[i].bounds;
					first = false;
				}
				else
				{
					bounds.Encapsulate(renderers[i].bounds);
				}
			}
		}
		onComplete(bounds);
	}

	public void AddVoxelAddedListener(Action<Byte3, GridCellView> listener) { added += listener; }
	public void RemoveVoxelAddedListener(Action<Byte3, GridCellView> listener) { added -= listener; }
	public void AddVoxelRemovedListener(Action<Byte3, GridCellView> listener) { removed += listener; }
	public void RemoveVoxelRemovedListener(Action<Byte3, GridCellView> listener) { removed -= listener; }
	public void AddVoxelChangedListener(Action<Byte3, uint> listener) { changed += listener; }
	public void RemoveVoxelChangedListener(Action<Byte3, uint> listener) { changed -= listener; }
}
