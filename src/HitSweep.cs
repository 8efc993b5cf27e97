using System;
using Simulation.Hardware.Weapons;
using UnityEngine;

/// <summary>
/// Casts a weapon's ray through the world and reports what it stops at: a target (machine, team
/// base, crystal), a fusion shield or the environment. The shooter's own machine never stops it,
/// nor do objects tagged for the shooter's side (gnk on the AI's side, gnj on the player's), which
/// its own shots pass through. A ray that only checks a line of sight (checkOnly) passes through
/// every fusion shield.
/// </summary>
internal static class HitSweep
{
	internal static readonly string gnk = "AiSide";
	internal static readonly string gnj = "PlayerSide";

	/// <summary>
	/// Every layer that TargetTypeResolver names: machines, shields, bases, crystals and the
	/// environment.
	/// </summary>
	static readonly int SweepMask = PhysicsLayers.FullObstacleMask | 1 << PhysicsLayers.LayerIndex21;

	internal struct RayData
	{
		public Vector3 gnx;
		/// <summary>
		/// Of length 1; the hit points are measured along it.
		/// </summary>
		public Vector3 gny;
		public float gnz;
	}

	internal struct HitState
	{
		public AiTeamService goa;
		public TargetLockTracker gob;
		public TargetRegistryService goc;
		public WeaponTargetMap god;
		/// <summary>
		/// The tag of the objects that the shooter's side shoots through.
		/// </summary>
		public string goe;
		/// <summary>
		/// The shooter's player id: the machines it owns don't stop the ray.
		/// </summary>
		public int gof;
		public bool gog;

		public void goh(int shooter, bool onlyCheck, string passTag)
		{
			gof = shooter;
			gog = onlyCheck;
			goe = passTag;
		}
	}

	/// <summary>
	/// Searches along sweepRay; without a hit, hit is left at the far end of ray, facing back
	/// along it.
	/// </summary>
	internal static bool gns(ref RayData ray, ref RayData sweepRay, ref HitState state, ref TargetTrackingData hit)
	{
		hit.Reset(ref ray);
		RaycastHit[] hits = Cast(ref sweepRay);
		for (int i = 0; i < hits.Length; i++)
		{
			if (Accept(hits[i], ref state, ref hit))
				return true;
		}
		return false;
	}

	internal static bool gnt(ref RayData ray, ref HitState state, ref TargetTrackingData hit)
	{
		return gns(ref ray, ref ray, ref state, ref hit);
	}

	/// <summary>
	/// Fills results with what the ray meets, nearest first, and returns how many. Anything but a
	/// target ends the sweep; a target ends it too when stopAtTargets is set, else the ray goes on
	/// through it while results has room. Entries past the count are reset to misses.
	/// </summary>
	internal static int gnt(ref RayData ray, ref HitState state, TargetTrackingData[] results, bool stopAtTargets)
	{
		for (int i = 0; i < results.Length; i++)
			results[i].Reset(ref ray);
		int count = 0;
		RaycastHit[] hits = Cast(ref ray);
		for (int i = 0; i < hits.Length && count < results.Length; i++)
		{
			if (!Accept(hits[i], ref state, ref results[count]))
				continue;
			bool isTarget = TargetTypeResolver.IsDirectTarget(results[count].TargetKind);
			count++;
			if (!isTarget || stopAtTargets)
				break;
		}
		return count;
	}

	internal static bool TryRaycastAll(ref RayData ray, ref HitState state, TargetTrackingData[] results, out int hitCount, int maxHits)
	{
		hitCount = gnt(ref ray, ref state, results, false);
		return hitCount > 0;
	}

	static RaycastHit[] Cast(ref RayData ray)
	{
		RaycastHit[] hits = Physics.RaycastAll(new Ray(ray.gnx, ray.gny), ray.gnz, SweepMask);
		Array.Sort(hits, (a, b) => a.distance.CompareTo(b.distance));
		return hits;
	}

	/// <summary>
	/// Whether the ray stops at this hit; if so, writes where and what into hit.
	/// </summary>
	static bool Accept(RaycastHit raycastHit, ref HitState state, ref TargetTrackingData hit)
	{
		Collider collider = raycastHit.collider;
		if (state.goe != null && collider.tag == state.goe)
			return false;
		TargetType targetType = TargetTypeResolver.GetTargetType(collider.gameObject.layer);
		if (targetType == TargetType.FusionShield && state.gog)
			return false;
		int targetId = -1;
		if (TargetTypeResolver.IsDirectTarget(targetType))
		{
			targetId = state.goa.GetTargetId(targetType, TransformUtility.GetRoot(collider.transform));
			if (targetType == TargetType.Player && state.goc.HasTarget(state.gof, targetId))
				return false;
		}
		// The cell of the cube struck, as the machine builder located it; on a machine, what is not
		// one of its cubes (its hitboxes, the trigger sphere of its area hits) lets the ray on to
		// the cubes behind.
		CubeGridLocation cell = collider.GetComponentInParent<CubeGridLocation>();
		if (targetType == TargetType.Player && cell == null)
			return false;
		if (cell != null)
			hit.Result.rzo = cell.gridLocation;
		hit.TargetKind = targetType;
		hit.TargetId = targetId;
		// A machine of the shooter's team is an ally's, which a heal takes and a shot spares.
		hit.IsTracked = targetType == TargetType.Player && state.gob.GetTargetGroup(TargetType.Player, state.goc.GetOwnerId(TargetType.Player, targetId)) == state.gob.GetTargetGroup(TargetType.Player, state.gof);
		hit.HitPoint = raycastHit.point;
		hit.HitNormal = raycastHit.normal;
		return true;
	}
}
