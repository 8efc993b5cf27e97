using UnityEngine;

internal sealed class MovementState
{
	public bool isGrounded;
	public bool isJumping;
	public bool isSprinting;
	public bool isCrouching;
	public bool isAiming;
	public bool isFiring;
	public bool isReloading;
	public bool isDead;
	public int stateIndex;
	public Vector3 position;
	public Vector3 velocity;
	public float speed;
	public float maxSpeedLimit;
	public float distance;
	public float timeScale = 1f;
	public Vector3 direction;
	public bool isMoving;
	public Vector3 lastPosition;
	/// <summary>
	/// Set when a jump starts, so the leg's graphics play the jump.
	/// </summary>
	public bool playJump;

	public float GetNormalizedDistance()
	{
		// If timeScale is zero, this returns Infinity or NaN instead of throwing.
		return distance / timeScale;
	}
}
