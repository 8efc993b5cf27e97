/*
 * Creates cube objects without pooling. CreateCube builds one through the base factory's
 * CreateCubeObject, activates it, names it after the cube type's ID and places it at the given
 * position and rotation.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

internal sealed class CubeFactory3 : CubeFactoryBase, CubeFactory
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameObjectPool pool;

	private static CubeTypeID pendingCubeType;

	[Inject]
	internal GameObjectPool Pool
	{
		get
		{
			return pool;
		}
		set
		{
			pool = value;
		}
	}

	[SpecialName]
	protected override bool UsesPooling()
	{
		return false;
	}

	/// <summary>
	/// Declared with new, so it hides the base CreateCube: calls made through a base-typed
	/// reference do not reach it.
	/// </summary>
	public new GameObject CreateCube(CubeTypeID cubeType, Vector3 position, Quaternion rotation, TargetType targetType)
	{
		GameObject gameObject = SpawnProjectile(cubeType);
		Transform transform = gameObject.transform;
		transform.position = position;
		transform.rotation = rotation;
		return gameObject;
	}

	private GameObject SpawnProjectile(CubeTypeID cubeTypeID)
	{
		string name = cubeTypeID.ID.ToString();
		// The type reaches CreateProjectile through a static field, so it has to be set just
		// before that call, and one value is shared by every instance.
		pendingCubeType = cubeTypeID;
		GameObject gameObject = CreateProjectile();
		gameObject.SetActive(true);
		gameObject.name = name;
		return gameObject;
	}

	private GameObject CreateProjectile()
	{
		return CreateCubeObject(pendingCubeType, false);
	}
}
