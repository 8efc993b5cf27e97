/*
 * On Start, passes the inspector-assigned explosion prefab to the injected teleport visuals, which
 * must already be injected.
 */
using UnityEngine;

internal sealed class MachineTeleportData : MonoBehaviour
{
	public GameObject ExplosionPrefab;

	[global::Svelto.IoC.Inject]
	internal TeleportVisuals machineTelport { private get; set; }

	private void Start()
	{
		machineTelport.hqw = ExplosionPrefab;
	}
}
