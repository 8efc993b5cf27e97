using UnityEngine;

/// <summary>
/// A point where a cube can join a neighbour: its offset from the cube's centre, and the direction
/// that it faces before the cube is rotated.
/// </summary>
internal sealed class ConnectionPoint
{
	public Vector3 offset;
	public Vector3 direction;
}
