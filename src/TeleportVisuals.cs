using UnityEngine;

/// <summary>
/// What a teleport looks like: the explosion prefab shown where a machine teleports (hqw), handed
/// over by the scene's MachineTeleportData when it starts.
/// </summary>
internal sealed class TeleportVisuals
{
	public GameObject hqw;
}
