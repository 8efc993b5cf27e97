using UnityEngine;

/// <summary>
/// What a wheel was last frame: its position, rotation and speed, from which the wheel engines
/// work out its velocity, steering and change of speed.
/// </summary>
internal interface EffectData
{
	Vector3 prevPosition { get; set; }

	Quaternion prevRotation { get; set; }

	float prevSpeed { get; set; }
}
