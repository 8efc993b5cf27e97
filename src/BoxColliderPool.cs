/*
 * A BoxCollider pool that preallocates none up front and makes new colliders with
 * ColliderBoundsBuilder.CreateCollider.
 */
using UnityEngine;

internal sealed class BoxColliderPool : ObjectPool<BoxCollider>
{
	public BoxColliderPool()
	{
		var _preallocateCount = 0;
		var _totalSize = 1024;
		this.Preallocate(_preallocateCount, _totalSize, ColliderBoundsBuilder.CreateCollider);
	}
}
