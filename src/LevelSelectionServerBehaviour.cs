using UnityEngine;

/// <summary>
/// The roots of the levels that a scene holds, one of which is turned on by name.
/// </summary>
internal sealed class LevelSelectionServerBehaviour : MonoBehaviour
{
	public GameObject[] levelRoots;
}
