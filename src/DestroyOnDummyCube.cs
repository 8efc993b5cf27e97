using UnityEngine;

/// <summary>
/// Marks a child of a cube that a dummy cube, such as the ghost cube of build mode, goes without.
/// </summary>
internal sealed class DestroyOnDummyCube : MonoBehaviour
{
}
