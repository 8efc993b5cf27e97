/*
 * Holds a target's corner array and an enabled flag that starts true.
 */
using UnityEngine;

internal sealed class TargetBounds
{
	public Vector3[] bounds;

	public bool isEnabled = true;
}
