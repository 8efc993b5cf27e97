using System.Collections.Generic;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// What the cube database holds for one type of cube: its persistent data, the string key of its
/// name, the name of its sprite and its prefab.
/// </summary>
public class CubeTypeData
{
	public PersistentCubeData cubeData;
	public string nameStrKey;
	public string spriteName;
	public GameObject prefab;
	/// <summary>
	/// Whether the cube is in use: only an active cube can be built or heard.
	/// </summary>
	public bool active;

	CubeTypeData()
	{
	}

	// The category of the build mode's, forge's and recycler's tabs that a cube of each item type
	// stands in: blocks in the chassis, weapons and modules in the hardware, movement parts in the
	// driving, cosmetics in theirs.
	static readonly CubeCategory[] Categories = { CubeCategory.Chassis, CubeCategory.Hardware, CubeCategory.Hardware, CubeCategory.Driving, CubeCategory.Cosmetic };

	/// <summary>
	/// The types of a cube list as the cube database's Initialize takes them: each type that copies
	/// no other, keyed by its id, with its category, its name and sprite (the list's display name) and
	/// its prefab, which is named by the id. Their stats and the copies come from the list when the database merges it.
	/// </summary>
	internal static Dictionary<uint, CubeTypeData> FromCubeList(ReadOnlyDictionary<CubeTypeID, ItemDefinition2> cubeList)
	{
		Dictionary<uint, CubeTypeData> types = new Dictionary<uint, CubeTypeData>();
		foreach (KeyValuePair<CubeTypeID, ItemDefinition2> type in cubeList)
			if (type.Value.Value() == 0u)
				types[type.Key.ID] = new CubeTypeData { cubeData = new PersistentCubeData { cubeType = type.Key, category = Categories[(int)type.Value.ItemType()] }, nameStrKey = type.Value.DisplayName(), spriteName = type.Value.DisplayName(), prefab = Resources.Load<GameObject>(type.Key.ID.ToString()), active = true };
		return types;
	}

	/// <summary>
	/// A copy that shares the name, sprite and prefab of the source but has its own, empty cube
	/// data, which the caller fills from the source.
	/// </summary>
	public CubeTypeData(CubeTypeData source)
	{
		cubeData = new PersistentCubeData();
		nameStrKey = source.nameStrKey;
		spriteName = source.spriteName;
		prefab = source.prefab;
		active = source.active;
	}
}
