using UnityEngine;

/// <summary>
/// Ground contact of a wheel: whether it touches the ground, the ground's normal there, and how
/// far below the ground is.
/// </summary>
internal interface AnimationData
{
	bool grounded { get; set; }
	Vector3 hitNormal { get; set; }
	float distanceToGround { get; set; }
}
