using UnityEngine;

/// <summary>
/// The fusion shield of a team base; it is switched off when the base's supernova goes off.
/// </summary>
internal sealed class FusionShieldController : MonoBehaviour
{
}
