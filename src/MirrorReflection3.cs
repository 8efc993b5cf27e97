using UnityEngine;

/// <summary>
/// The planar reflection of a mirror, which the engine's renderer draws; here it is only the
/// component that the quality settings turn on and off.
/// </summary>
internal sealed class MirrorReflection3 : MonoBehaviour
{
}
