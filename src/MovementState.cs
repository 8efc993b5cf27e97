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
	/// <summary>
	/// The leg's step, which the gait controller and the leg's audio read under their short names:
	/// aacr is the step group that the leg belongs to, aack is set while a step runs and aacl while
	/// it is a short one, aaco while a stomp is due. aacs is where the foot started, in the leg's
	/// own space, aact where the step ends, aacy the hip's direction while stepping and aada the
	/// random offset of the foot drawn back in a long jump.
	/// </summary>
	public int aacr;
	public bool aack;
	public bool aacl;
	public bool aaco;
	public Vector3 aacs;
	public Vector3 aact;
	public Vector3 aacy;
	public Vector3 aada;

	public float GetNormalizedDistance()
	{
		// If timeScale is zero, this returns Infinity or NaN instead of throwing.
		return distance / timeScale;
	}
}
