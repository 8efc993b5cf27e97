/*
 * Holds mutable targeting state that ResetContext returns to a known unset form.
 */
using Svelto.DataStructures;
using UnityEngine;

internal sealed class TargetingContext
{
	public int sourceId;

	public int targetId;

	public int weaponSlot;

	public bool hasTarget;

	public bool isObstructed;

	public bool isAiming;

	public Simulation.Hardware.Weapons.TargetType targetType;

	public FasterList<CubeEntity> hitCandidates;

	public FasterList<CubeEntity> ignoredHits;

	public IVoxelGrid owner;

	public Rigidbody body;

	public void ResetContext()
	{
		// Ids and the weapon slot use -1 to mean unset, flags go false, the target type falls back
		// to Environment and every reference is dropped, so the context can be reused.
		this.sourceId = -1;
		this.targetId = -1;
		this.weaponSlot = -1;
		this.hasTarget = false;
		this.isObstructed = false;
		this.isAiming = false;
		this.targetType = Simulation.Hardware.Weapons.TargetType.Environment;
		this.hitCandidates = null;
		this.ignoredHits = null;
		this.owner = null;
		this.body = null;
	}
}
