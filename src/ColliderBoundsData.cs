/*
 * Captures a collider's rotated size and its position offset from a parent transform, and exposes
 * both read-only through GetSize and GetCenter.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class ColliderBoundsData : BoundsBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Vector3 size;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Vector3 offset;

	/// <summary>
	/// Stores the absolute size of the rotated bounds and the collider's offset from the transform
	/// returned by TransformUtility.RetrieveObjectParentTransform.
	/// </summary>
	public ColliderBoundsData(Collider collider)
	{
		Transform component = collider.GetComponent<Transform>();
		Transform transform = TransformUtility.RetrieveObjectParentTransform(component);
		Vector3 rotatedSize = Vector3.zero;
		// Rotating the world-space bounds size can give negative components: a 90° turn about Y
		// maps (2, 1, 4) to (4, 1, -2), which the loop below turns into (4, 1, 2).
		rotatedSize = component.rotation * collider.bounds.size;
		for (int i = 0; i < 3; i++)
		{
			rotatedSize[i] = Mathf.Abs(rotatedSize[i]);
		}
		this.SetSize(rotatedSize);
		this.SetOffset(component.position - transform.position);
	}

	[SpecialName]
	public Vector3 GetSize()
	{
		return this.size;
	}

	private void SetSize(Vector3 value)
	{
		this.size = value;
	}

	/// <summary>
	/// Returns the stored offset from the parent transform, not a bounds center.
	/// </summary>
	[SpecialName]
	public Vector3 GetCenter()
	{
		return this.offset;
	}

	private void SetOffset(Vector3 value)
	{
		this.offset = value;
	}
}
