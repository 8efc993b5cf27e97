/*
 * Inspector data: an Euler rotation and a scale multiplier that defaults to 1.
 */
using UnityEngine;

public class LootCrateTranform : MonoBehaviour 
{
	public Vector3 eulerAngles;
	public float scaleMultiplier = 1.0f;
}
