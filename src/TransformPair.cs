/*
 * Plain data pairing a source and a target transform, each with its own offset vector.
 */
using UnityEngine;

internal sealed class TransformPair
{
	public Transform fromTransform;
	public Transform toTransform;
	public Vector3 fromOffset;
	public Vector3 toOffset;
}
