using UnityEngine;

namespace Simulation
{
	/// <summary>
	/// The heal effect shown on a robot that respawns: its prefab for the local team, the one for
	/// enemies, and how long before the effect's end its closing animation starts.
	/// </summary>
	internal sealed class RespawnHealEffectData : MonoBehaviour
	{
		public GameObject respawnHealEffectPrefab;

		public GameObject respawnHealEffectEnemyPrefab;

		public float endAnimationDuration;
	}
}
