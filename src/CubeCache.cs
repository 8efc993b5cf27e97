using System.Collections.Generic;
using Svelto.DataStructures;

/// <summary>
/// The cubes of the robot in the garage whose look is drawn together, in batches, instead of by
/// each cube's own object. A cube joins as it is added and leaves as it is removed. A change of a
/// cached cube's colour or validity marks it for the next redraw of its batch; a change of the grid
/// or of a cube type marks every cube; clearing the robot empties the cache.
/// </summary>
internal sealed class CubeCache
{
	private readonly HashSet<CubeEntity> cached = new HashSet<CubeEntity>();
	private readonly HashSet<CubeEntity> dirty = new HashSet<CubeEntity>();

	public void ajcr(CubeEntity cube)
	{
		cached.Add(cube);
		dirty.Add(cube);
	}

	public void ajcp(CubeEntity cube)
	{
		cached.Remove(cube);
		dirty.Remove(cube);
	}

	public bool ajcv(CubeEntity cube)
	{
		return cached.Contains(cube);
	}

	public void ajcw(CubeEntity cube)
	{
		dirty.Add(cube);
	}

	public void ajcw(FasterList<CubeEntity> cubes)
	{
		for (int i = 0; i < cubes.Count; i++)
		{
			dirty.Add(cubes[i]);
		}
	}

	public void ajct()
	{
		dirty.UnionWith(cached);
	}

	public void ajcs()
	{
		cached.Clear();
		dirty.Clear();
	}
}
