using UnityEngine;

/// <summary>
/// Effect prefabs of the battle that the particle effects manager is given: the debris of a
/// team base cube blowing up.
/// </summary>
internal sealed class EffectPrefabData : MonoBehaviour
{
	public GameObject explosionTeambaseCubeDebrisPrefab;
}
