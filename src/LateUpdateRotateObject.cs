/*
 * Spins its object each frame after all Update calls, turning by rotationVector times speed,
 * scaled by frame time so the rate is per second.
 */
using UnityEngine;

public class LateUpdateRotateObject : MonoBehaviour
{
	public Vector3 rotationVector;
	public float speed;

	private Transform _transform;

	public LateUpdateRotateObject()
	{
	}

	private void Awake()
	{
		_transform = transform;
	}

	private void LateUpdate()
	{
		float num = Time.deltaTime * speed;
		_transform.Rotate(rotationVector.x * num, rotationVector.y * num, rotationVector.z * num);
	}
}
