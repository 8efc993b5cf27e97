/*
 * Mutable holder for a rigidbody, an active flag, and velocities that start at zero.
 */
using UnityEngine;

internal sealed class RigidbodyState
{
	public RigidbodyState() {}

	public bool Active;

	public Rigidbody Body;

	public Vector3 Velocity = Vector3.zero;

	public Vector3 AngularVelocity = Vector3.zero;
}
