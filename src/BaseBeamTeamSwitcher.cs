using UnityEngine;

/// <summary>
/// The beam over a team base: one look for the local team's base and one for the enemy's.
/// SpawnTeamBaseCommand picks the one that fits when the base is spawned.
/// </summary>
internal sealed class BaseBeamTeamSwitcher : MonoBehaviour
{
	public GameObject localTeamBeam;

	public GameObject enemyTeamBeam;

	public void SwitchBeam(bool isLocalTeam)
	{
		localTeamBeam.SetActive(isLocalTeam);
		enemyTeamBeam.SetActive(!isLocalTeam);
	}
}
