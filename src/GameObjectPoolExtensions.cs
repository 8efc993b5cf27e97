using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Makes the objects that a GameObjectPool hands out. Most go back to the pool by themselves
/// when they are disabled: particles once they have played, looping particles after their
/// lifetime, audio carriers once nothing plays on them.
/// </summary>
internal static class GameObjectPoolExtensions
{
	/// <summary>
	/// The key of the pool of audio carriers.
	/// </summary>
	private const int AudioPoolId = 1;

	public static GameObject AddRecycleOnDisableForGameObject(this GameObjectPool pool, GameObject prefab, bool startInactive, bool keepPrefabName)
	{
		return AddRecycler(pool, Create(prefab, keepPrefabName), prefab.name, startInactive);
	}

	public static GameObject AddRecycleOnDisableForParticlesGO(this GameObjectPool pool, GameObject prefab, bool startInactive, bool keepPrefabName)
	{
		GameObject instance = AddRecycler(pool, Create(prefab, keepPrefabName), prefab.name, startInactive);
		instance.GetComponent<PoolRecycler>().waitForParticles = true;
		return instance;
	}

	public static GameObject AddRecycleOnDisableForLoopParticles(this GameObjectPool pool, GameObject prefab, float lifetime, bool startInactive, bool keepPrefabName)
	{
		GameObject instance = AddRecycler(pool, Create(prefab, keepPrefabName), prefab.name, startInactive);
		instance.GetComponent<PoolRecycler>().lifetime = lifetime;
		return instance;
	}

	public static GameObject AddRecycleOnDisableForAudio(this GameObjectPool pool)
	{
		GameObject carrier = new GameObject("AudioCarrier");
		carrier.SetActive(false);
		PoolRecycler recycler = carrier.AddComponent<PoolRecycler>();
		recycler.pool = pool;
		recycler.poolId = AudioPoolId;
		recycler.waitForAudio = true;
		return carrier;
	}

	public static GameObject AddGameObjectWithInjectionInto<T>(this GameObjectPool pool, GameObject template, IContainer container, bool startInactive, bool keepPrefabName) where T : class
	{
		GameObject instance = Create(template, keepPrefabName);
		foreach (T component in instance.GetComponentsInChildren<T>(true))
		{
			container.Inject<T>(component);
		}
		return AddRecycler(pool, instance, template.name, startInactive);
	}

	public static GameObject AddGameObjectWithoutRecycle(this GameObjectPool pool, GameObject template, bool startInactive, bool keepPrefabName)
	{
		GameObject instance = Create(template, keepPrefabName);
		instance.SetActive(!startInactive);
		return instance;
	}

	private static GameObject Create(GameObject prefab, bool keepPrefabName)
	{
		return keepPrefabName ? GameObjectPool.CreateGameObjectFromPrefab(prefab) : Object.Instantiate(prefab);
	}

	/// <summary>
	/// The recycler is added while the object is inactive, so only a disable after use gives it
	/// back, not the one that makes it ready.
	/// </summary>
	private static GameObject AddRecycler(GameObjectPool pool, GameObject instance, string poolName, bool startInactive)
	{
		instance.SetActive(false);
		PoolRecycler recycler = instance.AddComponent<PoolRecycler>();
		recycler.pool = pool;
		recycler.poolName = poolName;
		instance.SetActive(!startInactive);
		return instance;
	}
}

/// <summary>
/// Gives its game object back to the pool when the object is disabled, and disables it when it
/// has done its work.
/// </summary>
internal sealed class PoolRecycler : MonoBehaviour
{
	internal GameObjectPool pool;

	internal string poolName;

	internal int poolId;

	internal bool waitForParticles;

	internal bool waitForAudio;

	internal float lifetime;

	private float enabledTime;

	private void OnEnable()
	{
		enabledTime = Time.time;
	}

	private void Update()
	{
		if (IsDone())
		{
			gameObject.SetActive(false);
		}
	}

	private bool IsDone()
	{
		if (lifetime > 0f)
		{
			return Time.time - enabledTime >= lifetime;
		}
		if (waitForParticles)
		{
			foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
			{
				if (particles.IsAlive(true))
				{
					return false;
				}
			}
			return true;
		}
		if (waitForAudio)
		{
			foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
			{
				if (source.isPlaying)
				{
					return false;
				}
			}
			return Time.time > enabledTime;
		}
		return false;
	}

	private void OnDisable()
	{
		if (poolName != null)
		{
			pool.Recycle(gameObject, poolName);
		}
		else
		{
			pool.Recycle(gameObject, poolId);
		}
	}
}
