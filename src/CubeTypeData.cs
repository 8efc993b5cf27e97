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

	/// <summary>
	/// A type of cube of its own, with its prefab and cube data that holds only its type, which the
	/// catalogue fills from the item definitions.
	/// </summary>
	public CubeTypeData(CubeTypeID cubeType, GameObject prefab)
	{
		cubeData = new PersistentCubeData();
		cubeData.cubeType = cubeType;
		this.prefab = prefab;
		active = true;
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
