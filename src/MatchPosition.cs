/*
 * Copies the assigned target's world position onto this object in every LateUpdate.
 */
using UnityEngine;
using Utility;

internal class MatchPosition : MonoBehaviour
{
	public Transform target;

	private Transform _transform;

	private void Awake()
	{
		_transform = transform;
	}

	private void LateUpdate()
	{
		_transform.position = target.position;
	}
}
