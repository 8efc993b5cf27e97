using UnityEngine;

/// <summary>
/// Marks an object of a spawned machine that is moved up to the machine's root when it spawns.
/// </summary>
internal sealed class ReparentGameObject : MonoBehaviour
{
}
