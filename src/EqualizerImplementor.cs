using UnityEngine;

/// <summary>
/// The equalizer crystal's part of its entity: which machine and player it counts as, its team,
/// its body, root and cube grid.
/// </summary>
internal sealed class EqualizerImplementor : MonoBehaviour
{
	public int machineId;

	public int playerId;

	public int team;

	public Rigidbody rb;

	public GameObject root;

	public IVoxelGrid machineMap;
}
