using UnityEngine;

/// <summary>
/// The audio events of a map, set on an object of its scene: GameStart plays when a battle on it
/// starts.
/// </summary>
internal sealed class MapBasedAudioEvents : MonoBehaviour
{
	public string GameStart;
}
