using UnityEngine;

/// <summary>
/// A pool of components, keyed by their prefab's name; each instance goes back to the pool when
/// its game object is disabled.
/// </summary>
internal sealed class MonoBehaviourPool : ObjectPool<MonoBehaviour>
{
	public T Use<T>(string poolName, System.Func<MonoBehaviour> factory) where T : MonoBehaviour
	{
		return (T)Use(poolName, factory);
	}

	public T AddRecycleOnDisableForComponent<T, R>(GameObject prefab, bool startInactive, bool keepPrefabName) where T : MonoBehaviour where R : ProjectileAutoRecycleBehaviour
	{
		GameObject instance = keepPrefabName ? GameObjectPool.CreateGameObjectFromPrefab(prefab) : Object.Instantiate(prefab);
		// The recycler is added while the object is inactive, so only a disable after use gives
		// it back.
		instance.SetActive(false);
		T component = instance.GetComponent<T>();
		R recycler = instance.AddComponent<R>();
		recycler.pool = this;
		recycler.component = component;
		recycler.poolName = prefab.name;
		instance.SetActive(!startInactive);
		return component;
	}
}
