/*
 * When a spawn is refreshed or completed, hides the spawned object's renderers and plays a pooled
 * effect at the first hit body's world centre of mass. The renderers are shown again when the
 * effect calls back, and a sound event is posted on the effect object. Configure must run before
 * any spawn event: it sets the prefab and sound and preallocates 10 instances under the prefab's
 * name. SpawnState carries the request and the engine into the factory and callback delegates,
 * which may run after OnSpawn has returned.
 */
using System;
using System.Diagnostics;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class SpawnEffectEngine : IInitialize, IWaitForFrameworkDestruction
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PlayerEventHub spawnEvents;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameObjectPool objectPool;

	/// <summary>
	/// Set only by Configure; OnSpawn reads its name, so it must be configured first.
	/// </summary>
	private GameObject effectPrefab;

	private string soundEvent;

	[Inject]
	internal PlayerEventHub SpawnEvents
	{
		private get
		{
			return spawnEvents;
		}
		set
		{
			spawnEvents = value;
		}
	}

	[Inject]
	internal GameObjectPool ObjectPool
	{
		private get
		{
			return objectPool;
		}
		set
		{
			objectPool = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		// Refreshed and completed spawns go to the same handler.
		this.SpawnEvents.AddRefreshed(new Action<LoadRequest>(this.OnSpawn));
		this.SpawnEvents.AddCompleted(new Action<LoadRequest>(this.OnSpawn));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.SpawnEvents.RemoveRefreshed(new Action<LoadRequest>(this.OnSpawn));
		this.SpawnEvents.RemoveCompleted(new Action<LoadRequest>(this.OnSpawn));
	}

	private void OnSpawn(LoadRequest request)
	{
		SpawnEffectEngine.SpawnState state = new SpawnEffectEngine.SpawnState();
		state.request = request;
		state.owner = this;
		// Only the first hit's body is used, so Hits must hold at least one entry.
		UnityEngine.Rigidbody rigidbody = state.request.Descriptor.Hits[0].cachedBody;
		TransformPair transformPair = state.request.Descriptor.Buffer;
		// The renderers stay hidden until the effect invokes EnableRenderers, which shows the same
		// Meshes list again.
		this.SetRenderersEnabled(false, state.request.Descriptor.Meshes);
		UnityEngine.GameObject gameObject = ((ObjectPool<UnityEngine.GameObject>)this.ObjectPool).Use(this.effectPrefab.name, new Func<UnityEngine.GameObject>(state.CreateInstance));
		gameObject.SetActive(true);
		gameObject.transform.position = rigidbody.worldCenterOfMass;
		SpawnEffectController component = gameObject.GetComponent<SpawnEffectController>();
		// The effect receives the length of the buffer's fromOffset, e.g. (3, 4, 0) gives 5.
		float num = transformPair.fromOffset.magnitude;
		component.StartSpawnEffect(num, new Action(state.EnableRenderers));
		Fabric.EventManager.Instance.PostEvent(this.soundEvent, Fabric.EventAction.PlaySound, null, gameObject);
	}

	private void SetRenderersEnabled(bool enabled, FasterList<UnityEngine.Renderer> renderers)
	{
		for (int i = 0; i < renderers.Count; i++)
		{
			renderers[i].enabled = enabled;
		}
	}

	internal void Configure(UnityEngine.GameObject prefab, string sound)
	{
		this.effectPrefab = prefab;
		this.soundEvent = sound;
		((ObjectPool<UnityEngine.GameObject>)this.ObjectPool).Preallocate(this.effectPrefab.name, 10, new Func<UnityEngine.GameObject>(this.CreatePooledInstance));
	}

	/// <summary>
	/// Builds the same recycle-on-disable instance as SpawnState.CreateInstance; this one serves
	/// preallocation in Configure.
	/// </summary>
	private UnityEngine.GameObject CreatePooledInstance()
	{
		return this.ObjectPool.AddRecycleOnDisableForGameObject(this.effectPrefab, true, true);
	}

	private sealed class SpawnState
	{
		internal LoadRequest request;

		internal SpawnEffectEngine owner;

		public SpawnState()
		{
		}

		internal UnityEngine.GameObject CreateInstance()
		{
			return this.owner.ObjectPool.AddRecycleOnDisableForGameObject(this.owner.effectPrefab, true, true);
		}

		internal void EnableRenderers()
		{
			this.owner.SetRenderersEnabled(true, this.request.Descriptor.Meshes);
		}
	}
}
