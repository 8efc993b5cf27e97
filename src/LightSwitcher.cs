using UnityEngine;

/// <summary>
/// The light of a cosmetic cube; the machine's builder counts these against the limit of lights
/// drawn and removes those past it.
/// </summary>
internal sealed class LightSwitcher : MonoBehaviour
{
}
