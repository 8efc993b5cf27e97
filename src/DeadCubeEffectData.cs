using UnityEngine;

/// <summary>
/// The prefabs of a destroyed cube: the dead cube, its debris, and the protonium destruction
/// effect of the player, of enemies and of neutral cubes.
/// </summary>
internal sealed class DeadCubeEffectData : MonoBehaviour
{
	public GameObject deadCubePrefabPlayer;

	public GameObject debrisPrefabPlayer;

	public GameObject protoniumDestroy;

	public GameObject protoniumDestroy_E;

	public GameObject protoniumDestroy_N;
}
