// The start's part of the weapon cubes: what each cube's prefab carries, with a projectile, a hit
// effect and a muzzle flash of its own.
using System.Collections.Generic;
using UnityEngine;

internal static partial class Program
{
	// The weapon cubes, each by the name that its projectile and its hits' effect are loaded by.
	static readonly Dictionary<uint, string> WeaponCubes = new Dictionary<uint, string>
	{
		{ GameServer.Catalog.Laser, "Laser" }, { GameServer.Catalog.Plasma, "Plasma" }, { GameServer.Catalog.Rail, "Rail" }, { GameServer.Catalog.Mortar, "Mortar" }, { GameServer.Catalog.MultiRay, "MultiRay" },
		{ GameServer.Catalog.Chaingun, "Chaingun" },
		{ GameServer.Catalog.Rocket, "Rocket" },
		{ GameServer.Catalog.Nano, "Nano" },
	};

	/// <summary>
	/// A weapon: its parts' implementors (a chaingun's with its spin's, a rocket launcher's with its
	/// rockets' and lock's) and holder with its descriptor (a chaingun's and a rocket launcher's their
	/// own, a plasma's or mortar's that of a weapon whose shots damage an area), its projectile (a rocket's its own), a
	/// blank placeholder that carries the projectile's own (a straight shot, the plasma's and the
	/// mortar's a ballistic one, the multi-ray's a spread of rays) with a trail and two parts, its hits' effect and its muzzle's flash,
	/// blank (the flash hides itself once shown, which gives it back to its pool).
	/// </summary>
	static void AddWeaponParts(uint cube, GameObject part)
	{
		string name;
		if (!WeaponCubes.TryGetValue(cube, out name))
			return;
		foreach (System.Type type in new[] { typeof(Simulation.Hardware.Weapons.BaseWeaponImplementor), typeof(Simulation.Hardware.Weapons.WeaponAimingMonoBehaviour), typeof(Simulation.Hardware.Weapons.WeaponFireImplementor), typeof(Simulation.Hardware.Weapons.WeaponStatsImplementor),
			typeof(Simulation.Hardware.PartStateImplementor), typeof(Simulation.Hardware.RemoveEntityImplementor), typeof(Animator) })
			part.AddComponent(type);
		if (cube == GameServer.Catalog.Chaingun)
			part.AddComponent<Simulation.Hardware.Weapons.ChaingunImplementor>();
		if (cube == GameServer.Catalog.Rocket)
			part.AddComponent<Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherImplementor>();
		// The plasma's and the mortar's shots fly under the world's gravity and damage an area, which
		// twelve rays spread 30 degrees about the shot's line search.
		bool ballistic = cube == GameServer.Catalog.Plasma || cube == GameServer.Catalog.Mortar;
		Fill(part.AddComponent<Simulation.Hardware.Weapons.WeaponEntityDescriptorHolder>(), "descriptor", cube == GameServer.Catalog.Chaingun ? typeof(GameEntityDescriptor3) : cube == GameServer.Catalog.Rocket ? typeof(RocketLauncherEntityDescriptor) : ballistic ? typeof(DefaultEntityDescriptor) : typeof(FullEntityDescriptor));
		GameObject projectile = Resources.Load<GameObject>(name + "Projectile");
		if (ballistic)
			Fill(projectile.AddComponent<Simulation.Hardware.Weapons.BallisticProjectileMonoBehaviour>(), "fall", Physics.gravity, "rays", 12, "cone", 30f);
		else if (cube == GameServer.Catalog.MultiRay)
		{
			// The multi-ray's shot: thirteen rays over three layers spread 4 degrees about its line,
			// a ray's particles a blank child's.
			Fill(projectile.AddComponent<Simulation.Hardware.Weapons.MultiRayProjectileMonoBehaviour>(), "spray", 4f, "rays", 13, "layers", 3);
			for (int ray = 0; ray < 13; ray++)
				Add("Ray", projectile, typeof(ParticleSystem));
		}
		else
			projectile.AddComponent(cube == GameServer.Catalog.Rocket ? typeof(Simulation.Hardware.Weapons.RocketLauncher.RocketLauncherProjectileMonoBehaviour) : cube == GameServer.Catalog.Nano ? typeof(Simulation.Hardware.Weapons.NanoBeamProjectileImplementor) : typeof(Simulation.Hardware.Weapons.LaserProjectileMonoBehaviour));
		projectile.AddComponent<Simulation.Hardware.RemoveEntityImplementor>();
		projectile.AddComponent<TrailRenderer>();
		Add("Beam", projectile);
		Add("Glow", projectile);
		part.GetComponent<Simulation.Hardware.Weapons.WeaponStatsImplementor>().projectile = projectile;
		part.GetComponent<Simulation.Hardware.Weapons.WeaponStatsImplementor>().effect = Resources.Load<GameObject>(name + "Hit");
		part.GetComponent<Simulation.Hardware.Weapons.BaseWeaponImplementor>().muzzleFlash = Resources.Load<GameObject>(name + "Flash");
		part.GetComponent<Simulation.Hardware.Weapons.BaseWeaponImplementor>().muzzleFlash.AddComponent<HideAfterSomeTime>();
	}
}
