using Simulation.Hardware.Weapons;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Base of the factories of cubes: a cube is built from the editor object of its type's prefab,
/// and carries the prefab's cube settings. A factory that pools its cubes says so.
/// </summary>
internal abstract class CubeFactoryBase
{
	[Inject]
	internal CubeCatalog CubeDatabase { get; set; }

	[Inject]
	internal IGameObjectFactory CubeBuilder { get; set; }

	protected virtual bool UsesPooling()
	{
		return false;
	}

	public GameObject CreateCubeObject(CubeTypeID cubeType, bool active)
	{
		CubeInstance prefabInstance = CubeDatabase.GetCubeTypeData(cubeType).prefab.GetComponent<CubeInstance>();
		GameObject cube = CubeBuilder.Build(prefabInstance.editorCube);
		cube.AddComponent<CubeInstance>().Init(prefabInstance);
		cube.SetActive(active);
		return cube;
	}

	public GameObject CreateCube(CubeTypeID cubeType, Vector3 position, Quaternion rotation, TargetType targetType)
	{
		GameObject cube = CreateCubeObject(cubeType, true);
		cube.transform.position = position;
		cube.transform.rotation = rotation;
		return cube;
	}
}
