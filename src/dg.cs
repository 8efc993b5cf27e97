using UnityEngine;

/// <summary>
/// Animator of a crystal, driven by triggers.
/// </summary>
internal interface dg
{
    Animator animator { get; }
}
