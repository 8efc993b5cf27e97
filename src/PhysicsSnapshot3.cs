/*
 * Mutable record of one rigidbody's positions, velocity, rotation, id and flags.
 */
using UnityEngine;

internal sealed class PhysicsSnapshot3
{
    public Vector3 Position;
    public Rigidbody Body;
    public Vector3 PreviousPosition;
    public Vector3 Velocity;
    public Quaternion Rotation;
    public int Id;
    public bool IsActive;
    public bool IsGrounded;

    /// <summary>
    /// Overwrites every field in one call, so an instance can be reused. The body argument comes
    /// third, after the previous position, unlike the field order.
    /// </summary>
    public void Set(Vector3 position, Vector3 previousPosition, Rigidbody body, Vector3 velocity, Quaternion rotation, int id, bool isActive, bool isGrounded)
    {
        Position = position;
        Body = body;
        PreviousPosition = previousPosition;
        Velocity = velocity;
        Rotation = rotation;
        Id = id;
        IsActive = isActive;
        IsGrounded = isGrounded;
    }
}
