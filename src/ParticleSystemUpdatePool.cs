/*
 * Clones a prefab, keeps the prefab's name instead of Unity's clone suffix, and returns the copy's
 * ParticleSystemUpdateBehaviour for the pool.
 */
using UnityEngine;

internal sealed class ParticleSystemUpdatePool : ObjectPool<ParticleSystemUpdateBehaviour>
{
	public ParticleSystemUpdateBehaviour InstantiateBehaviour(GameObject prefab)
	{
		GameObject gameObject = Object.Instantiate(prefab);
		gameObject.name = prefab.name;
		return gameObject.GetComponent<ParticleSystemUpdateBehaviour>();
	}
}
