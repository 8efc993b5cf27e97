using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parts of the rocket launcher's crosshair: its plain, hit and blocked looks, the locks shown
/// stage by stage while it locks on, and the indicators on the target that it locks on or
/// acquires.
/// </summary>
[Serializable]
internal sealed class RocketLauncherCrosshairInfo
{
	public GameObject Default;
	public GameObject Damage;
	public GameObject NoFire;
	public List<GameObject> Locks;
	public GameObject TargetIndicator;
	public GameObject AcquiringTargetIndicator;
}
