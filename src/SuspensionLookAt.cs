using UnityEngine;

/// <summary>
/// Turns a track's suspension arm to face its target each frame that the track animates.
/// </summary>
internal sealed class SuspensionLookAt : MonoBehaviour
{
    public Transform target;

    public void UpdateRotation()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
