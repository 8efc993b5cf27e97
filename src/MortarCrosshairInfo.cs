using System;
using UnityEngine;

/// <summary>
/// The parts of the mortar's crosshair: its plain, hit and blocked looks, the warning shown when
/// it aims at the ground, and the label of the angle above the horizon with how often it is
/// refreshed.
/// </summary>
[Serializable]
internal sealed class MortarCrosshairInfo
{
	public GameObject Default;
	public GameObject Damage;
	public GameObject NoFire;
	public GameObject GroundWarning;
	public UILabel horizonAngleLabel;
	public float numberUpdateRate;
}
