using UnityEngine;

/// <summary>
/// Pool of particle systems keyed by prefab name. An instance made here carries a behaviour that
/// gives it back to this pool under its prefab's name when it is turned off.
/// </summary>
internal sealed class ParticlePool : ObjectPool<ParticleSystem>
{
	public T AddRecycleOnDisableForParticles<T, B>(GameObject prefab, bool startInactive, bool keepPrefabName) where T : Component where B : Component
	{
		GameObject instance = Object.Instantiate(prefab);
		if (keepPrefabName)
		{
			instance.name = prefab.name;
		}
		if (startInactive)
		{
			instance.SetActive(false);
		}
		AutoRecycleParticleSystemBehaviour recycler = (AutoRecycleParticleSystemBehaviour)(Component)instance.AddComponent<B>();
		recycler.pool = this;
		recycler.poolName = prefab.name;
		return instance.GetComponent<T>();
	}
}
