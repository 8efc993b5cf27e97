using UnityEngine;

/// <summary>
/// A place in the map where a machine may spawn; its transform gives the position and facing.
/// </summary>
public class SpawningPoint : MonoBehaviour
{
}
