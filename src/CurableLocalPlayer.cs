using UnityEngine;

/// <summary>
/// Marks the machine of the local player, which the heals of its team may cure.
/// </summary>
internal sealed class CurableLocalPlayer : MonoBehaviour
{
}
