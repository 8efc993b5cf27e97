using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// On a chunk, the mesh that draws many cubes at once: it keeps which of its cubes are drawn
/// damaged and which are drawn destroyed. A cube that is hit and damaged is drawn damaged even
/// over the chunk's background; a destroyed cube is taken out of the drawing.
/// </summary>
internal sealed class ChunkMeshUpdater : MonoBehaviour
{
	private readonly HashSet<CubeEntity> damaged = new HashSet<CubeEntity>();
	private readonly HashSet<CubeEntity> destroyed = new HashSet<CubeEntity>();

	public void UpdateDamageTexture(FasterList<CubeEntity> damagedCubes, FasterList<CubeEntity> hitCubes)
	{
		Add(damaged, damagedCubes);
		Add(damaged, hitCubes);
	}

	public void UpdateDestroyTexture(FasterList<CubeEntity> destroyedCubes, FasterList<CubeEntity> hitCubes)
	{
		Add(destroyed, destroyedCubes);
		for (int i = 0; i < destroyedCubes.Count; i++)
		{
			damaged.Remove(destroyedCubes[i]);
		}
		Add(damaged, hitCubes);
	}

	private static void Add(HashSet<CubeEntity> set, FasterList<CubeEntity> cubes)
	{
		for (int i = 0; i < cubes.Count; i++)
		{
			set.Add(cubes[i]);
		}
	}
}
