/*
 * Resolves hit-scan projectiles on each physics tick. For each active, switched-on, unexpired node
 * it casts a ray from the owner's start position to its end position into a buffer sized by the
 * selected slot count. When anything is hit, the node moves to the first hit point and is marked
 * expired. Only hits within max range also store tracking data, notify VFX listeners and play
 * sounds. Sounds play only for local weapons, either as direct-target hit events or as other-case
 * events plus a fire-miss command.
 */
using UnityEngine;
using Svelto.Command;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using Simulation.Hardware.Weapons;

internal sealed class HitScanEngine : IInitialize, IQueryableNodeEngine, IPhysicallyTickable
{
	[Inject]
	internal WeaponTargetMap DamageSource { get; private set; }

	[Inject]
	internal RigidbodyRegistry WeaponSettings { get; private set; }
	
	[Inject]
	internal AiTeamService TargetingService { get; private set; }
	
	[Inject]
	internal TargetRegistryService DamageRules { get; private set; }

	[Inject]
	internal TargetLockTracker TeamRules { get; private set; }

	[Inject]
	internal PowerFlowSolver PhysicsService { get; private set; }
	
	[Inject]
	internal TargetDamageTracker HitTracker { get; private set; }
	
	[Inject]
	internal ICommandFactory CommandFactory { get; private set; }

	[Inject]
	internal ElapsedTimer HitEffects { get; private set; }

	public IEngineNodeDB nodesDB { private get; set; }

	/// <summary>
	/// Built once after injection and reused for every miss report.
	/// </summary>
	FireMissCommand _fireMissCommand;
	/// <summary>
	/// A single instance that Set mutates before each fire-miss command, so the command sees only
	/// the latest shot's data.
	/// </summary>
	ShotData _shotData = new ShotData();

	void IInitialize.OnDependenciesInjected()
	{
		_fireMissCommand = CommandFactory.Build<FireMissCommand>();
	}
	
	public void PhysicsTick(float deltaSec)
	{
		var nodes = nodesDB.QueryNodes<EngineNode>();

		for (var i = 0; i < nodes.Count; i++)
		{
			EngineNode node = nodes[i];
			InternalTick(node);
		}
	}
    
	/// <summary>
	/// Skips nodes whose game object is inactive, whose target is off or whose lifetime reports
	/// expiry; ShootInFramePosition sets expiry after any hit.
	/// </summary>
	void InternalTick(EngineNode node)
	{
		if (!node.identity.Transform.gameObject.activeInHierarchy)
		{
			return;
		}

		if (!node.target.GetIsOn())
		{
			return;
		}

		if (node.lifetime.IsExpired())
		{
			return;
		}

		ShootInFramePosition(node);
	}

	void ShootInFramePosition(EngineNode node)
	{
		IProjectileItemData projectile = node.owner;
		ShootInFramePosition(projectile.GetStartPosition(), projectile.GetEndPosition(), node);
	}
	
	void ShootInFramePosition(Vector3 shootPosition, Vector3 dir, EngineNode node)
	{
		TargetTrackingData[] hitDatas;
		Vector3 firstHit;
		int hitCount;
		float maxDistance;
		bool hitted = ShootProjectile(node, out hitDatas, out hitCount);
		if (hitted)
		{
			firstHit = hitDatas[0].HitPoint;
			// Squared distances avoid a square root. With maxRange 50, a first hit 40 units away
			// gives 1600 < 2500 and is processed, while one 60 away gives 3600 and is not.
			float distSqr = Vector3.SqrMagnitude(node.color.GetStartPosition() - firstHit);
			maxDistance = node.cooldown.maxRange;
			if (distSqr < maxDistance * maxDistance)
			{
				node.rotation.SetTrackingData(hitDatas);
				node.rotation.SetSlotCount(hitCount);

				UpdateVFX(node);
				PlaySounds(node, hitDatas[0]);
			}

			// Done for in-range and out-of-range hits alike; a ray that hits nothing leaves the
			// node to be cast again next tick.
			node.identity.Transform.position = firstHit;
			node.lifetime.SetExpired(true);
		}
	}

	bool ShootProjectile(EngineNode node, out TargetTrackingData[] hitDatas, out int hitCount)
	{
		Vector3 shootPos = node.owner.GetStartPosition();
		Vector3 dir = node.owner.GetEndPosition();
			
		UnityEngine.Vector3 dir2;
		float maxFlightDistance;
		HitSweep.RayData startInfo = CalcRaycastStartInfo(shootPos, dir, out dir2, out maxFlightDistance);

		HitSweep.HitState contactLayersInfo =
			new HitSweep.HitState
			{
				goa = TargetingService,
				gob = TeamRules,
				goc = DamageRules,
				god = DamageSource,
				goe = node.shield.IsLocalPlayer() ? HitSweep.gnj : HitSweep.gnk,
				gof = node.shield.GetTeamBaseMaskName(),
				gog = node.shield.GetFusionShieldLayer()
			};

		// The buffer length and the hit limit passed to the raycast both come from
		// GetSelectedSlot, so the two match.
		hitDatas = new TargetTrackingData[node.rotation.GetSelectedSlot()];
		return HitSweep.TryRaycastAll(ref startInfo, ref contactLayersInfo, hitDatas, out hitCount, node.rotation.GetSelectedSlot());
	}

	HitSweep.RayData CalcRaycastStartInfo(Vector3 shootPos, Vector3 dir, out Vector3 dir2, out float maxFlightDistance)
	{
		// Turns the end position into a unit direction plus a length: start (0,0,0) and end
		// (0,0,10) give direction (0,0,1) and max flight distance 10.
		dir2 = dir - shootPos;
		maxFlightDistance = dir2.magnitude;
		dir2 = dir2 / maxFlightDistance;
		return new HitSweep.RayData
		{
			gnx = shootPos,
			gny = dir2,
			gnz = maxFlightDistance,
		};
	}

	void UpdateVFX(EngineNode node)
	{
		IItemSlots rayImpactsPESender = node.rotation;
		int id = node.ID;
		// Dispatches the node ID so slot-change listeners can read the tracking data just stored.
		rayImpactsPESender.GetSlotChangedDispatcher().Dispatch(ref id);
	}

	void PlaySounds(EngineNode node, TargetTrackingData primaryHitData)
	{
		CubeInfoSource weaponSoundHandler = node.shield;
		
		if (!weaponSoundHandler.IsLocal()) //local
			return;
		
		TargetType targetType = primaryHitData.TargetKind;
		
		bool isHitPlayerOrBaseOrCrystal = TargetTypeResolver.IsDirectTarget(targetType);
		// Direct-target sounds need a player, team base or crystal target with none of the
		// tracked, hit or locked flags set. Every other combination takes the other-case path,
		// which also reports a miss.
		bool isValidSoundTargetType = !primaryHitData.IsTracked && !primaryHitData.HasHit && !primaryHitData.IsLocked;
		
		if (isHitPlayerOrBaseOrCrystal && isValidSoundTargetType)
		{
			// The owner id from the registry lets TeamRules decide whether the target is local,
			// which sets the payload's source flag.
			int layer = DamageRules.GetOwnerId(targetType, primaryHitData.TargetId);
			
			bool isSourceMatchingTargetType = TeamRules.IsLocalTarget(targetType, layer);
			bool isMaxRange = weaponSoundHandler.IsMaxRange();
			Quaternion targetRotation = Quaternion.LookRotation(primaryHitData.HitNormal);

			PlaySoundsForHitPlayerOrBaseOrCrystal(primaryHitData.HitPoint, targetRotation, primaryHitData.HasHit, targetType, node, isSourceMatchingTargetType, isMaxRange);
		}
		else //rest calls for playing sounds
		{
			Quaternion targetRotation = Quaternion.LookRotation(primaryHitData.HitNormal);
			PlaySoundsForRestCases(ref primaryHitData, targetRotation, targetType, node);

			// The hit flag in the miss report is true when any of HasHit, IsLocked or IsTracked is
			// set.
			_shotData.Set(node.shield.GetPlayerId(), node.position.itemDescriptor, primaryHitData.HitPoint, primaryHitData.HitNormal, true,
				primaryHitData.HasHit || primaryHitData.IsLocked || primaryHitData.IsTracked, HitEffects.GetElapsedSeconds(), targetType);
			
			_fireMissCommand.Inject(_shotData).Execute();
		}
	}

	void PlaySoundsForHitPlayerOrBaseOrCrystal(Vector3 hitPoint, Quaternion normalRot, bool isOnGround, TargetType targetType, EngineNode node, bool isSource, bool isMaxRange)
	{
		SpawnDescriptor hitOnPlayerBaseOrCrystalPayload = new SpawnDescriptor
		(
			targetType,
			node.position.itemDescriptor,
			node.shield.IsLocalPlayer(),
			true,
			isOnGround,
			hitPoint,
			normalRot,
			Vector3.up,
			isSource,
			isMaxRange,
			false,
			null,
			0,
			true,
			false
		);

		HitEvents eventSender = node.tag;
		// Only these three target types dispatch; any other type produces no event here.
		switch (targetType)
		{
			case TargetType.Player:
				eventSender.hitEnemy.Dispatch(ref hitOnPlayerBaseOrCrystalPayload);
				break;
			case TargetType.TeamBase:
				eventSender.hitProtonium.Dispatch(ref hitOnPlayerBaseOrCrystalPayload);
				break;
			case TargetType.EqualizerCrystal:
				eventSender.hitEqualizer.Dispatch(ref hitOnPlayerBaseOrCrystalPayload);
				break;
		}
	}
	
	void PlaySoundsForRestCases(ref TargetTrackingData primaryHitData, Quaternion normalRot, TargetType targetType, EngineNode node)
	{
		SpawnDescriptor projectilePayload = new SpawnDescriptor(targetType, node.position.itemDescriptor, 
			node.shield.IsLocalPlayer(), true, false, 
			primaryHitData.HitPoint, normalRot, Vector3.up, 
			false, 
			false, 
			false, 
			null, 
			0, 
			true,
			false);

		HitEvents eventSender = node.tag;
		// Player targets dispatch hitSelf only with a flag set, base and crystal only when locked,
		// and shield and environment always; other types dispatch nothing.
		switch (targetType)
		{
			case TargetType.Player:
				if (primaryHitData.HasHit || primaryHitData.IsTracked || primaryHitData.IsLocked)
				{
					eventSender.hitSelf.Dispatch(ref projectilePayload);
				}
				break;
			case TargetType.TeamBase:
			case TargetType.EqualizerCrystal:
				if (primaryHitData.IsLocked)
				{
					eventSender.hitSelf.Dispatch(ref projectilePayload);
				}
				break;
			case TargetType.FusionShield:
				eventSender.hitFusionShield.Dispatch(ref projectilePayload);
				break;
			case TargetType.Environment:
				eventSender.hitEnvironment.Dispatch(ref projectilePayload);
				break;
		}
	}
}
