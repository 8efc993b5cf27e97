/*
 * Mutable value type for one movement segment: start and end points, an up vector and a duration.
 */
using UnityEngine;

internal struct MovementKeyframe
{
	public MovementKeyframe(Vector3 start, Vector3 end, Vector3 up, float duration)
	{
		this.start = start;
		this.end = end;
		this.up = up;
		this.duration = duration;
	}

	public Vector3 end;
	public Vector3 start;
	public Vector3 up;
	public float duration;
}
