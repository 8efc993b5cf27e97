using UnityEngine;

/// <summary>
/// The renderer of an item's effect.
/// </summary>
interface IVfxRenderer
{
    Renderer GetVfxRenderer();
}
