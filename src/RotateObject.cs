/*
 * Spins the transform each frame by rotationVector degrees per second on each axis.
 */
using UnityEngine;

public class RotateObject : MonoBehaviour
{
	public Vector3						rotationVector;
	
	private void Update()
	{
		transform.Rotate(rotationVector.x * Time.deltaTime, rotationVector.y * Time.deltaTime, rotationVector.z * Time.deltaTime);
	}
}
