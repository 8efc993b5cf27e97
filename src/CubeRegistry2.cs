using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;

/// <summary>
/// Keeps apart the cubes of the robot in the garage that the player does not own: for each type,
/// the cubes past the number in the inventory count as imported, the latest placed first. Whenever
/// the robot or the inventory changes, the imported cubes are found again; the cubes that became
/// imported are reported as invalidated, those that stopped being so as validated, and the blocker
/// listeners get the whole imported set.
/// </summary>
internal sealed class CubeRegistry2
{
	private readonly List<CubeEntity> cubes = new List<CubeEntity>();
	private readonly List<CubeEntity> imported = new List<CubeEntity>();

	private Action<FasterList<CubeEntity>> changed = delegate { };
	private Action<FasterList<CubeEntity>> validated = delegate { };
	private Action<FasterList<CubeEntity>> invalidated = delegate { };
	private Action<FasterList<CubeEntity>> blockersUpdated = delegate { };

	[Inject]
	internal AppConfig Inventory { private get; set; }

	public void kmy(CubeEntity cube)
	{
		cubes.Add(cube);
		Refresh();
	}

	public void kmx(CubeEntity cube)
	{
		cubes.Remove(cube);
		imported.Remove(cube);
		Refresh();
	}

	public bool IsSomeCubesImported()
	{
		return imported.Count > 0;
	}

	public IList<CubeEntity> GetImportedCubes()
	{
		return new List<CubeEntity>(imported);
	}

	public void knw(Action<FasterList<CubeEntity>> listener) { changed += listener; }
	public void knx(Action<FasterList<CubeEntity>> listener) { changed -= listener; }
	public void knu(Action<FasterList<CubeEntity>> listener) { validated += listener; }
	public void knv(Action<FasterList<CubeEntity>> listener) { validated -= listener; }
	public void kns(Action<FasterList<CubeEntity>> listener) { invalidated += listener; }
	public void knt(Action<FasterList<CubeEntity>> listener) { invalidated -= listener; }
	public void AddBlockerUpdateListener(Action<FasterList<CubeEntity>> listener) { blockersUpdated += listener; }

	public void Refresh()
	{
		Dictionary<CubeTypeID, uint> placed = new Dictionary<CubeTypeID, uint>();
		FasterList<CubeEntity> nowImported = new FasterList<CubeEntity>();
		for (int i = 0; i < cubes.Count; i++)
		{
			CubeTypeID type = cubes[i].GetCubeData().cubeType;
			uint count;
			placed.TryGetValue(type, out count);
			placed[type] = ++count;
			if (count > Inventory.GetCubeCapacity(type))
			{
				nowImported.Add(cubes[i]);
			}
		}

		FasterList<CubeEntity> becameValid = new FasterList<CubeEntity>();
		for (int i = 0; i < imported.Count; i++)
		{
			if (!nowImported.Contains(imported[i]))
			{
				becameValid.Add(imported[i]);
			}
		}
		FasterList<CubeEntity> becameInvalid = new FasterList<CubeEntity>();
		for (int i = 0; i < nowImported.Count; i++)
		{
			if (!imported.Contains(nowImported[i]))
			{
				becameInvalid.Add(nowImported[i]);
			}
		}

		imported.Clear();
		for (int i = 0; i < nowImported.Count; i++)
		{
			imported.Add(nowImported[i]);
		}
		if (becameValid.Count > 0)
		{
			validated(becameValid);
		}
		if (becameInvalid.Count > 0)
		{
			invalidated(becameInvalid);
		}
		blockersUpdated(nowImported);
	}
}
