using UnityEngine;

/// <summary>
/// The effect that marks the leader of a pit match: particles and a trail on the leader's robot.
/// A robot that stops leading lets its particles fade; one that leaves stops them at once.
/// </summary>
internal sealed class PitLeaderFX : MonoBehaviour
{
	public ParticleSystem leaderEffectsParticleSystem;

	public TrailRenderer trailRend;

	private bool isLeader;

	public void SetLeader(bool leader)
	{
		isLeader = leader;
		if (leader)
		{
			RestartEffect();
		}
		else
		{
			StopLeaderFX();
		}
	}

	/// <summary>
	/// Plays the effect again on the leader; on another robot it does nothing.
	/// </summary>
	public void RestartEffect()
	{
		if (!isLeader)
		{
			return;
		}
		leaderEffectsParticleSystem.Stop();
		leaderEffectsParticleSystem.Clear();
		trailRend.Clear();
		leaderEffectsParticleSystem.Play();
		trailRend.enabled = true;
	}

	public void StopLeaderFX()
	{
		leaderEffectsParticleSystem.Stop();
	}

	public void StopLeaderFXImmediately()
	{
		isLeader = false;
		leaderEffectsParticleSystem.Stop();
		leaderEffectsParticleSystem.Clear();
		trailRend.Clear();
		trailRend.enabled = false;
	}
}
