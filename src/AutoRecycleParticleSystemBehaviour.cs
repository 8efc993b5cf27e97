using UnityEngine;

/// <summary>
/// Put on a pooled particle effect: turns the effect off once all of its particles have died, and
/// gives it back to its pool when it is turned off.
/// </summary>
internal sealed class AutoRecycleParticleSystemBehaviour : MonoBehaviour
{
	internal ParticlePool pool;

	internal string poolName;

	private void Update()
	{
		ParticleSystem particles = GetComponent<ParticleSystem>();
		if (particles != null && !particles.IsAlive(true))
		{
			gameObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		if (pool != null)
		{
			pool.Recycle(GetComponent<ParticleSystem>(), poolName);
		}
	}
}
