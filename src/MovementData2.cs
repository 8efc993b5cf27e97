using UnityEngine;

/// <summary>
/// Component of an entity that moves as one rigid body.
/// </summary>
interface MovementData2
{
    Rigidbody rb { get; }
}
