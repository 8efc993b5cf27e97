using System;
using UnityEngine;

/// <summary>
/// The parts of the chaingun's crosshair: its plain, hit and blocked looks, and the part that turns
/// with the spin of the barrels, which is drawn blurred above a spin and sharp below it.
/// </summary>
[Serializable]
internal sealed class ChaingunCrosshairInfo
{
	public GameObject Default;
	public GameObject Damage;
	public GameObject NoFire;
	public Transform rotatingPart;
	public float rotationSpeed;
	public UISprite baseSprite;
	public UISprite blurredSprite;
	public float blurMaxThreshold;
}
