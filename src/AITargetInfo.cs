using UnityEngine;

/// <summary>
/// An AI bot seen as a target: its rigidbody and its footprint's radius.
/// </summary>
public sealed class AITargetInfo
{
	public Rigidbody rigidBody;
	public float horizontalRadius;
}
