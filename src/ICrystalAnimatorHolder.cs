using UnityEngine;

/// <summary>
/// Animator of a crystal, driven by triggers.
/// </summary>
internal interface ICrystalAnimatorHolder
{
    Animator animator { get; }
}
