using Simulation;
using UnityEngine;

/// <summary>
/// The effects of a mech's legs, which LegGaitController plays as the feet move: the fall effect
/// and the long-jump trail stay on per leg until stopped; idle, land, eject, impact and stomp play
/// once where the foot is. The effects' art is not here, so each one is a blank placeholder.
/// </summary>
internal sealed class MechLegEffectPlayer
{
	public void PlayFallEffect(CubeMechLeg leg, Vector3 position)
	{
	}

	public void StopFallEffect(CubeMechLeg leg)
	{
	}

	public void SetTrailActive(CubeMechLeg leg, bool active)
	{
	}

	public void PlayIdleEffect(CubeMechLeg leg, Vector3 position)
	{
	}

	public void PlayLandEffect(CubeMechLeg leg, Vector3 position)
	{
	}

	public void PlayEjectEffect(CubeMechLeg leg, Vector3 position)
	{
	}

	public void PlayImpactEffect(CubeMechLeg leg, Vector3 position)
	{
	}

	public void PlayStompEffect(CubeMechLeg leg, Vector3 position)
	{
	}
}
