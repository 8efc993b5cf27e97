/*
 * Per-target tracking state. Reset returns it to a no-hit, environment default computed from ray
 * data.
 */
using UnityEngine;
using Simulation.Hardware.Weapons;

internal struct TargetTrackingData
{
	public TargetType TargetKind;

	public int TargetId;

	public Vector3 HitPoint;

	public Vector3 HitNormal;

	public bool HasHit;

	public bool IsLocked;

	public bool IsTracked;

	internal RaycastBatch.TargetHitInfo Result;

	internal void Reset(ref HitSweep.RayData rayData)
	{
		// Example: gnx (0,0,0), gny (0,0,1) and gnz 10 give HitPoint (0,0,10) and HitNormal
		// (0,0,-1).
		HitPoint = rayData.gnx + rayData.gny * rayData.gnz;
		HitNormal = -rayData.gny;
		Result = default(RaycastBatch.TargetHitInfo);
		HasHit = false;
		IsLocked = false;
		TargetId = -1;
		TargetKind = TargetType.Environment;
		IsTracked = false;
	}
}
