using UnityEngine;

/// <summary>
/// The crosshair on the HUD, with the parts of each weapon's crosshair and how long the hit look
/// lasts after a hit.
/// </summary>
internal sealed class CrosshairWidget : MonoBehaviour
{
	/// <summary>
	/// The parts of the nano weapon's crosshair: its plain, hit and blocked looks, the lock shown on
	/// a target and the indicator of the weapon's range.
	/// </summary>
	[System.Serializable]
	public class NanoCrosshairInfo
	{
		public GameObject Default;
		public GameObject Damage;
		public GameObject NoFire;
		public GameObject Lock;
		public GameObject RangeIndicator;
	}

	public float HitDuration;
	public NanoCrosshairInfo NanoWeaponCrosshair;
	public ChaingunCrosshairInfo chaingunCrosshairInfo;
}
