// The start's part of the weapon cubes other than the laser (the chaingun): what its prefab
// carries, the implementors that its entity is built from, and its blank projectile and effects.
using UnityEngine;

internal static partial class Program
{
	/// <summary>
	/// A chaingun: the laser's parts with its spin's implementor and its own descriptor holder, and
	/// its projectile, a straight shot like the laser's.
	/// </summary>
	static void AddWeapons2Parts(uint cube, GameObject part)
	{
		if (cube == GameServer.Catalog.Chaingun)
		{
			foreach (System.Type type in new[] { typeof(Simulation.Hardware.Weapons.BaseWeaponImplementor), typeof(Simulation.Hardware.Weapons.WeaponAimingMonoBehaviour), typeof(Simulation.Hardware.Weapons.WeaponFireImplementor), typeof(Simulation.Hardware.Weapons.WeaponStatsImplementor),
				typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Animator), typeof(Simulation.Hardware.Weapons.ChaingunImplementor), typeof(Simulation.Hardware.Weapons.ChaingunEntityDescriptorHolder) })
				part.AddComponent(type);
			GameObject projectile = Resources.Load<GameObject>("ChaingunProjectile");
			projectile.AddComponent<Simulation.Hardware.Weapons.LaserProjectileMonoBehaviour>();
			projectile.AddComponent<Simulation.Hardware.RemoveEntityImplementor>();
			projectile.AddComponent<TrailRenderer>();
			Add("Beam", projectile);
			Add("Glow", projectile);
			part.GetComponent<Simulation.Hardware.Weapons.WeaponStatsImplementor>().projectile = projectile;
			part.GetComponent<Simulation.Hardware.Weapons.WeaponStatsImplementor>().effect = Resources.Load<GameObject>("ChaingunHit");
			part.GetComponent<Simulation.Hardware.Weapons.BaseWeaponImplementor>().muzzleFlash = Resources.Load<GameObject>("ChaingunFlash");
		}
	}
}
