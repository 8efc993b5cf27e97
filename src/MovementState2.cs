/*
 * Synced movement state with origin, target, speed and radius; it starts active, with the vectors
 * and numbers at zero.
 */
using UnityEngine;

internal sealed class MovementState2 : SyncedStateBase
{
    public MovementState2()
    {
        IsActive = true;
    }

    public bool IsActive { get; set; }

    public Vector3 Origin { get; set; }

    public Vector3 Target { get; set; }

    public float Speed { get; set; }

    public float Radius { get; set; }
}
