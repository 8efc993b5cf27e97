using UnityEngine;

/// <summary>
/// Put on a cube that was just launched into the robot in the garage. While the machine's collision
/// checker checks it against the cubes it touches, the cube sits on the layer of cubes waiting to
/// be checked; once it is found not to overlap it moves to the layer of checked cubes.
/// </summary>
internal sealed class CubeCollisionCheckerComponent : MonoBehaviour
{
	public PhysicsCollisionTicker machineCollisionChecker;
	public int queueCheckCollisionLayer;
	public int verifiedCollisionLayer;

	public void MoveToQueueCheckCollisionLayer()
	{
		SetLayer(transform, queueCheckCollisionLayer);
	}

	public void MoveToVerifiedCollisionLayer()
	{
		SetLayer(transform, verifiedCollisionLayer);
	}

	private static void SetLayer(Transform target, int layer)
	{
		target.gameObject.layer = layer;
		for (int i = 0; i < target.childCount; i++)
		{
			SetLayer(target.GetChild(i), layer);
		}
	}
}
