using UnityEngine;

/// <summary>
/// Put on a pooled hit effect: sets its particle systems between their initial and final values by
/// a percentage, and gives the effect back to its pool under its name when it is turned off.
/// </summary>
internal sealed class ParticleSystemUpdateBehaviour : MonoBehaviour
{
	public ParticleSystemUpdateItem[] items = new ParticleSystemUpdateItem[0];

	private ParticleSystemUpdatePool pool;

	private string poolName;

	public void SetPool(ParticleSystemUpdatePool pool, string poolName)
	{
		this.pool = pool;
		this.poolName = poolName;
	}

	/// <summary>
	/// percent runs from 0 (initial values) to 1 (final values). The engine's stand-in keeps a
	/// particle system's colour only, so the alpha items are the ones applied.
	/// </summary>
	public void SetParticleEmissionPercent(float percent)
	{
		foreach (ParticleSystemUpdateItem item in items)
		{
			float value = Mathf.Lerp(item.initialValue, item.finalValue, percent);
			if (item.type == typeUpdater.Alpha)
			{
				Color color = item.particleSystem.startColor;
				color.a = value;
				item.particleSystem.startColor = color;
			}
		}
	}

	private void OnDisable()
	{
		if (pool != null)
		{
			pool.Recycle(this, poolName);
		}
	}
}
