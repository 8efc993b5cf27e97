using UnityEngine;

/// <summary>
/// Two transforms, each with its own offset.
/// </summary>
internal sealed class TransformPair
{
	public Transform fromTransform;
	public Transform toTransform;
	public Vector3 fromOffset;
	public Vector3 toOffset;

	public Vector3 aadi { get { return fromOffset; } set { fromOffset = value; } }
	public Vector3 aadj { get { return toOffset; } set { toOffset = value; } }
}
