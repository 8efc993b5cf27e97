/*
 * Mutable record for a timed movement: flags, an origin, a direction, elapsed time and duration.
 */
using UnityEngine;


internal sealed class MovementState3
{
	public bool IsActive;

	public bool IsLocked;

	public bool shouldAnimateUp;

	public bool IsFinished;

	public int StackCount = 0;

	public Vector3 Origin;

	public Vector3 Direction;

	public float Elapsed;

	public float Duration = 1f;

	public MovementState3()
	{
	}

	/// <summary>
	/// The result is not clamped: Elapsed 1.5 with Duration 1 gives 1.5, and Duration 0 divides by
	/// zero.
	/// </summary>
	public float GetProgress()
	{
		return Elapsed / Duration;
	}
}
