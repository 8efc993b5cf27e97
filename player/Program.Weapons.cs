// The start's part of the weapon cubes other than the laser: what each cube's prefab carries, as
// the laser's does, with a projectile and a hit effect of its own.
using System.Collections.Generic;
using UnityEngine;

internal static partial class Program
{
	// The weapon cubes, each by the name that its projectile and its hits' effect are loaded by.
	static readonly Dictionary<uint, string> WeaponCubes = new Dictionary<uint, string>
	{
		{ GameServer.Catalog.Plasma, "Plasma" }, { GameServer.Catalog.Rail, "Rail" }, { GameServer.Catalog.Mortar, "Mortar" }, { GameServer.Catalog.MultiRay, "MultiRay" },
	};

	/// <summary>
	/// A weapon: its parts' implementors and holder, its projectile, a blank placeholder that
	/// carries the projectile's own with a trail and two parts, its hits' effect and its muzzle's flash,
	/// blank.
	/// </summary>
	static void AddWeaponParts(uint cube, GameObject part)
	{
		string name;
		if (!WeaponCubes.TryGetValue(cube, out name))
			return;
		foreach (System.Type type in new[] { typeof(Simulation.Hardware.Weapons.BaseWeaponImplementor), typeof(Simulation.Hardware.Weapons.WeaponAimingMonoBehaviour), typeof(Simulation.Hardware.Weapons.WeaponFireImplementor), typeof(Simulation.Hardware.Weapons.WeaponStatsImplementor),
			typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Animator), typeof(Simulation.Hardware.Weapons.WeaponEntityDescriptorHolder) })
			part.AddComponent(type);
		GameObject projectile = Resources.Load<GameObject>(name + "Projectile");
		projectile.AddComponent<Simulation.Hardware.Weapons.LaserProjectileMonoBehaviour>();
		projectile.AddComponent<Simulation.Hardware.RemoveEntityImplementor>();
		projectile.AddComponent<TrailRenderer>();
		Add("Beam", projectile);
		Add("Glow", projectile);
		part.GetComponent<Simulation.Hardware.Weapons.WeaponStatsImplementor>().projectile = projectile;
		part.GetComponent<Simulation.Hardware.Weapons.WeaponStatsImplementor>().effect = Resources.Load<GameObject>(name + "Hit");
		part.GetComponent<Simulation.Hardware.Weapons.BaseWeaponImplementor>().muzzleFlash = Resources.Load<GameObject>(name + "Flash");
	}
}
