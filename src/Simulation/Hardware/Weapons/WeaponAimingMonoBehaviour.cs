using UnityEngine;

namespace Simulation.Hardware.Weapons
{
	/// <summary>
	/// The aiming part of a weapon cube: the item builder hands it the raycast whose aim point the
	/// weapon aims at.
	/// </summary>
	internal sealed class WeaponAimingMonoBehaviour : MonoBehaviour
	{
		public WeaponRaycast weaponRaycast { get; private set; }

		public void SetWeaponRaycast(WeaponRaycast raycast)
		{
			weaponRaycast = raycast;
		}
	}
}
