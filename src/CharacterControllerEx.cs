/*
 * Moves the required Rigidbody by a velocity and puts it back at its Awake position when Start
 * runs.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterMotorEx))]
[AddComponentMenu("Character/Character Controller")]
[RequireComponent (typeof(Rigidbody))]
sealed class CharacterControllerEx: MonoBehaviour {
	
	public float VelocityDecay = 1f;

    Rigidbody RB = null;
	Vector3 _initialPosition;
	
	void Awake()
	{
		RB = GetComponent<Rigidbody>();
		_initialPosition = RB.position;
	}
	
	void Start()
    {
		RB.position = _initialPosition;
    }
	
	public void Move(Vector3 desiredVelocity)
	{
		// The step spans one fixedDeltaTime, e.g. velocity (5,0,0) at 0.02 s moves 0.1 units.
		RB.MovePosition(transform.position + desiredVelocity*Time.fixedDeltaTime);
	}
	
}
