using Simulation;
using UnityEngine;

/// <summary>
/// The beam effect of an EMP going off: it plays its animation at the speed it is given and goes
/// back to its pool once its particles have played out.
/// </summary>
internal sealed class EmpMainBeamBehaviour : MonoBehaviour
{
	private EmpMainBeamPool pool;

	public void SetAnimationSpeed(float speed)
	{
		Animator animator = GetComponent<Animator>();
		if (animator != null)
		{
			animator.speed = speed;
		}
	}

	public void SetPool(EmpMainBeamPool beamPool)
	{
		pool = beamPool;
	}

	private void Update()
	{
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			if (particles.IsAlive(true))
			{
				return;
			}
		}
		pool.Recycle(this, gameObject.name);
	}
}
