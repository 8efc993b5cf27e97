using UnityEngine;

/// <summary>
/// Gives the sphere and plateFx renderers, both read-only.
/// </summary>
interface SoundComponent
{
    Renderer sphereRenderer { get; }

    Renderer plateFxRenderer { get; }
}
