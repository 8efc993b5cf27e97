using System;
using UnityEngine;

/// <summary>
/// The parts of the aeroflak's crosshair: its plain, hit and blocked looks, the part that moves
/// with accuracy and how far it moves at the lowest accuracy, the bars that show the hit stacks
/// and how long a stack lasts, and the warning shown near the ground.
/// </summary>
[Serializable]
internal sealed class AeroflakCrosshairInfo
{
	public GameObject Default;
	public GameObject Damage;
	public GameObject NoFire;
	public GameObject MoveablePart;
	public float OffsetAtMinAccuracy;
	public GameObject Stacks;
	public float stacksDuration;
	public GameObject GroundWarning;
}
