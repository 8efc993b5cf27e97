/*
 * Approximates a sphere collider by a box size and an offset from its root object's position, both
 * fixed once in the constructor; the collider must be a SphereCollider, since the as-cast gives
 * null otherwise and reading radius then throws.
 */
using System.Diagnostics;

internal sealed class SphereColliderBounds : BoundsBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private global::UnityEngine.Vector3 size;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private global::UnityEngine.Vector3 offset;

	public SphereColliderBounds(global::UnityEngine.Collider collider)
	{
		int i;
		int j;
		global::UnityEngine.Transform transform;
		global::UnityEngine.Vector3 extents;
		global::UnityEngine.SphereCollider sphere = collider as global::UnityEngine.SphereCollider;
		transform = ((global::UnityEngine.Component)collider).GetComponent<global::UnityEngine.Transform>();
		global::UnityEngine.Transform root = TransformUtility.RetrieveObjectParentTransform(transform);
		float diameter;
		global::UnityEngine.Vector3 scale = transform.lossyScale;
		// Worked example: radius 0.5 and lossyScale (1,2,1) with no rotation give extents (1,2,1),
		// and the 0.6 factor below makes the size (0.6,1.2,0.6).
		diameter = 2f * sphere.radius;
		extents = global::UnityEngine.Vector3.zero;
		for (i = 0; i < 3; i++)
		{
			extents[i] = diameter * scale[i];
		}

		extents = transform.rotation * extents;
		for (j = 0; j < 3; j++)
		{
			// Rotation can turn components negative, so absolute values keep every size component
			// non-negative.
			extents[j] = global::UnityEngine.Mathf.Abs(extents[j]);
		}

		SetSize(extents * 0.6f);
		SetOffset(transform.position - root.position);
	}

	public global::UnityEngine.Vector3 GetSize()
	{
		return size;
	}

	private void SetSize(global::UnityEngine.Vector3 value)
	{
		size = value;
	}

	public global::UnityEngine.Vector3 GetCenter()
	{
		// Returns the offset from the root's position, not a world-space point.
		return offset;
	}

	private void SetOffset(global::UnityEngine.Vector3 value)
	{
		offset = value;
	}
}
