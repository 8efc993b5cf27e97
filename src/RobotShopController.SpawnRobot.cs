using System.Collections;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using UnityEngine;

/// <summary>
/// Shows a community robot in the shop: each cube of a known type is taken from the object pool
/// (made by the cube factory the first time) and placed in its cell, joins the cube cache and is
/// reported to the block listeners; the position listeners then get the robot's lowest and highest
/// corners and the up direction. One frame passes after every 100 cubes.
/// </summary>
internal sealed partial class RobotShopController
{
	private IEnumerator SpawnRobot(MachineModel model, string robotName, int revision)
	{
		FasterReadOnlyList<CubeOrientationData> entries = model.GetCubes().GetReadOnlyItems();
		Vector3 min = Vector3.one * float.MaxValue;
		Vector3 max = Vector3.one * float.MinValue;
		for (int i = 0; i < entries.Count; i++)
		{
			CubeOrientationData entry = entries[i];
			CubeTypeID cubeType = (CubeTypeID)entry.Key;
			if (Rotation.ContainsCubeType(cubeType))
			{
				Vector3 position = TargetGridMath.ToWorldPosition(entry.Position, TargetType.Player);
				Quaternion orientation = CubeOrientationData.GetOrientation(entry.Orientation);
				string key = entry.Key.ToString();
				GameObject cubeObject = ObjectPool.Use(key, () => SceneService.CreateCube(cubeType, position, orientation, TargetType.Player));
				cubeObject.name = key;
				cubeObject.transform.position = position;
				cubeObject.transform.rotation = orientation;
				cubeObject.SetActive(true);
				CubeGroup group = new CubeGroup();
				CubeEntity cube = new CubeEntity(group, Rotation.GetCubeTypeData(cubeType).cubeData, entry.Position, entry.Orientation);
				cube.PaletteIndex = entry.Level;
				group.AddCube(cube);
				spawnedObjects.Add(cubeObject);
				spawnedCubes.Add(cube);
				Spawner.ajcr(cube);
				blockListeners(entry.Position, entry.Key, entry.Level);
				min = Vector3.Min(min, position);
				max = Vector3.Max(max, position);
			}
			if (i % 100 == 99)
			{
				yield return null;
			}
		}
		if (spawnedCubes.Count > 0)
		{
			positionListeners(min, max, Vector3.up);
		}
	}
}
