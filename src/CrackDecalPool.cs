/*
 * Hands out crack decal projector instances from an injected CrackDecalPool2, keyed by the
 * prefab's name, and builds new ones through an injected IGameObjectFactory when the pool asks for
 * them. Preallocate and Use both store the prefab in decalPrefab before calling the pool, because
 * the shared createDecal delegate reads that field to know what to build. Use then places, times,
 * activates and scales the decal it gets back.
 */
using System;
using System.Diagnostics;
using Simulation;
using Svelto.Factories;
using Svelto.IoC;
using UnityEngine;

internal sealed class CrackDecalPool
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IGameObjectFactory gameObjectFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private CrackDecalPool2 pool;

	/// <summary>
	/// Created once in the constructor and passed to every pool call.
	/// </summary>
	private Func<CrackDecalProjectorAutoRecycleBehaviour> createDecal;

	private GameObject decalPrefab;

	public CrackDecalPool()
	{
		this.createDecal = new Func<CrackDecalProjectorAutoRecycleBehaviour>(this.CreateDecal);
	}

	[InjectAttribute]
	public IGameObjectFactory GameObjectFactory
	{
		get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	[InjectAttribute]
	public CrackDecalPool2 Pool
	{
		get
		{
			return this.pool;
		}
		set
		{
			this.pool = value;
		}
	}

	public void Preallocate(GameObject decal, int numberOfDecals)
	{
		this.decalPrefab = decal;
		this.Pool.Preallocate(decal.name, numberOfDecals, this.createDecal);
	}

	public CrackDecalProjectorAutoRecycleBehaviour Use(GameObject decal, Vector3 playerPosition, Vector3 randomScale, float duration)
	{
		this.decalPrefab = decal;
		CrackDecalProjectorAutoRecycleBehaviour crackDecalProjectorAutoRecycleBehaviour = this.Pool.Use(decal.name, this.createDecal);
		// Adds the decal prefab's height to the requested position; for example, a player
		// y of 2 plus a decal y of 0.5 gives 2.5.
		playerPosition.y += decal.transform.position.y;
		crackDecalProjectorAutoRecycleBehaviour.transform.position = playerPosition;
		crackDecalProjectorAutoRecycleBehaviour.SetBaseDuration(duration);
		crackDecalProjectorAutoRecycleBehaviour.gameObject.SetActive(true);
		crackDecalProjectorAutoRecycleBehaviour.transform.localScale = randomScale;
		return crackDecalProjectorAutoRecycleBehaviour;
	}

	private CrackDecalProjectorAutoRecycleBehaviour CreateDecal()
	{
		// Builds from whichever prefab was stored last, so Preallocate or Use must have set
		// decalPrefab first. The copy is renamed to the prefab's name and returned inactive. If
		// the prefab lacks a CrackDecalProjectorAutoRecycleBehaviour, GetComponent returns null.
		GameObject gameObject = this.GameObjectFactory.Build(this.decalPrefab);
		gameObject.name = this.decalPrefab.name;
		gameObject.SetActive(false);
		return gameObject.GetComponent<CrackDecalProjectorAutoRecycleBehaviour>();
	}
}
