using UnityEngine;

/// <summary>
/// The note on the HUD that the player may respawn, shown while the respawn is ready.
/// </summary>
internal sealed class ReadyToRespawnView : MonoBehaviour
{
}
