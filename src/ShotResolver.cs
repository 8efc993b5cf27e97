/*
 * Applies one batch of weapon hits to voxel targets. ResolveShots walks hit segments in runs of
 * equal machine id and damages each cube through CollectCube and ApplyDamage into shared destroyed
 * and damaged lists. It then passes each run to ProcessTarget, which adds cubes picked by the
 * injected selector, updates player rating and fills the reused TargetingContext. DispatchDamage
 * and ApplyFullDamage hand that context to the injected presenters and trackers. ResolveHits
 * reuses ApplyFullDamage on every highlighted cube of a player other than the local one.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;
using Svelto.IoC;
using UnityEngine;

internal sealed class ShotResolver {
	[Inject]
	public TargetRegistryService TargetingService {
		private get {
			return targetingService;
		}
		set {
			targetingService = value;
		}
	}
	[Inject]
	public HitRegistrar ShotAccumulator {
		private get {
			return shotAccumulator;
		}
		set {
			shotAccumulator = value;
		}
	}
	[Inject]
	public TargetDamageTracker DamageDistributor {
		private get {
			return damageDistributor;
		}
		set {
			damageDistributor = value;
		}
	}
	[Inject]
	public ShotLateTicker ImpactPresenter {
		private get {
			return impactPresenter;
		}
		set {
			impactPresenter = value;
		}
	}
	[Inject]
	public ChunkDamageTicker ShotNotifier {
		private get {
			return shotNotifier;
		}
		set {
			shotNotifier = value;
		}
	}
	[Inject]
	public RigidbodyRegistry TargetBodyProvider {
		private get {
			return targetBodyProvider;
		}
		set {
			targetBodyProvider = value;
		}
	}
	[Inject]
	public TargetLockTracker ShieldProvider {
		private get {
			return shieldProvider;
		}
		set {
			shieldProvider = value;
		}
	}
	[Inject]
	public WeaponTargetMap TargetRegistry {
		private get {
			return targetRegistry;
		}
		set {
			targetRegistry = value;
		}
	}
	[Inject]
	public TargetIdIndex TargetValidator {
		private get {
			return targetValidator;
		}
		set {
			targetValidator = value;
		}
	}
	[Inject]
	internal WeaponTargetSelector HitCollector {
		private get {
			return hitCollector;
		}
		set {
			hitCollector = value;
		}
	}
	[Inject]
	internal RatingTracker DamageApplier {
		private get {
			return damageApplier;
		}
		set {
			damageApplier = value;
		}
	}
	private TargetRegistryService targetingService;
	private HitRegistrar shotAccumulator;
	private TargetDamageTracker damageDistributor;
	private ShotLateTicker impactPresenter;
	private ChunkDamageTicker shotNotifier;
	private RigidbodyRegistry targetBodyProvider;
	private TargetLockTracker shieldProvider;
	private WeaponTargetMap targetRegistry;
	private TargetIdIndex targetValidator;
	private WeaponTargetSelector hitCollector;
	private RatingTracker damageApplier;
	private TargetingContext context;
	/// <summary>
	/// Scratch lists with room for 100 cubes, reused across calls. They are cleared at the start
	/// and whenever a new target begins, so they hold only the current target's cubes.
	/// </summary>
	private FasterList<CubeEntity> destroyedCubes;
	private FasterList<CubeEntity> damagedCubes;
	public ShotResolver() {
		context = new TargetingContext();
		destroyedCubes = new FasterList<CubeEntity>(100);
		damagedCubes = new FasterList<CubeEntity>(100);
	}
	/// <summary>
	/// Returns true if any processed target passed the local-target check, since that check is what
	/// ProcessTarget returns.
	/// </summary>
	public bool ResolveShots(List<CubeSegment> triggerEntitiesData, int attackerId, float nextAttacksTimer, TargetType targetType) {
		bool result = false;
		destroyedCubes.FastClear();
		damagedCubes.FastClear();
		// The attacker is always looked up as a player, whatever targetType the hits are against.
		int teamId = TargetingService.GetOwnerId(TargetType.Player, attackerId);
		int currentTargetId = -1;
		IVoxelGrid grid = null;
		// With an empty list, currentTargetId stays -1 and grid stays null, so the final
		// ProcessTarget and the method return false.
		if (triggerEntitiesData.Count > 0) {
			CubeSegment firstTrigger = triggerEntitiesData[0];
			currentTargetId = firstTrigger.machineId;
			// grid is set only when the target has an owner known to the validator. Otherwise it
			// stays null and every segment of this run is skipped.
			if (TargetingService.HasOwner(targetType, currentTargetId)) {
				int spawnModelId = TargetingService.GetOwnerId(targetType, currentTargetId);
				if (TargetValidator.HasTarget(targetType, spawnModelId)) {
					grid = TargetRegistry.Get(targetType, currentTargetId);
					CollectCube(grid, ref firstTrigger);
				}
			}
		}
		// Runs are split on each id change, so non-adjacent segments of one machine are processed
		// separately. Example: ids 7,7,9,7 give runs for 7, 9 and 7 again.
		for (int i = 1; i < triggerEntitiesData.Count; i++) {
			CubeSegment triggerData = triggerEntitiesData[i];
			if (triggerData.machineId == currentTargetId) {
				CollectCube(grid, ref triggerData);
			} else {
				// The finished run is processed before the lists are cleared, because
				// ProcessTarget reads and extends both lists.
				if (ProcessTarget(teamId, currentTargetId, grid, targetType)) {
					result = true;
				}
				currentTargetId = triggerData.machineId;
				grid = null;
				destroyedCubes.FastClear();
				damagedCubes.FastClear();
				if (TargetingService.HasOwner(targetType, currentTargetId)) {
					int spawnModelId = TargetingService.GetOwnerId(targetType, currentTargetId);
					if (TargetValidator.HasTarget(targetType, spawnModelId)) {
						grid = TargetRegistry.Get(targetType, currentTargetId);
						CollectCube(grid, ref triggerData);
					}
				}
			}
		}
		if (ProcessTarget(teamId, currentTargetId, grid, targetType)) {
			result = true;
		}
		return result;
	}
	/// <summary>
	/// Cubes already destroyed are ignored. Each other hit cube is damaged, then goes into
	/// destroyedCubes if its health reached zero and into damagedCubes otherwise.
	/// </summary>
	private void CollectCube(IVoxelGrid grid, ref CubeSegment triggerData) {
		if (grid != null) {
			CubeEntity cube = grid.GetCellView(triggerData.gridPosition).GetTarget();
			if (!cube.IsDestroyed()) {
				ApplyDamage(ref triggerData, cube);
				if (cube.currentHealth == 0) {
					destroyedCubes.Add(cube);
				} else {
					damagedCubes.Add(cube);
				}
			}
		}
	}
	/// <summary>
	/// Only a last-tick segment can destroy a cube, because it deals all remaining health. Other
	/// segments are capped at health minus one. Example: health 50 with value 80 deals 49 and
	/// leaves 1, and health 1 deals 0. The dealt amount also accumulates in leftOverDmg for the
	/// dispatch step.
	/// </summary>
	private void ApplyDamage(ref CubeSegment triggerData, CubeEntity cube) {
		int damageLeft = cube.currentHealth;
		int damage = triggerData.value;
		if (triggerData.isLastTickTrigger) {
			damage = damageLeft;
		} else {
			int val = Mathf.Max(damageLeft - 1, 0);
			damage = Mathf.Min(damage, val);
		}
		cube.leftOverDmg += damage;
		cube.currentHealth -= damage;
	}
	private bool ProcessTarget(int attackerTeamId, int targetTestEntityId, IVoxelGrid grid, TargetType targetType) {
		if (grid == null) {
			return false;
		}
		int count = grid.GetHighlightedObjects().Count;
		int spawnModelId = TargetingService.GetOwnerId(targetType, targetTestEntityId);
		Rigidbody rigidbody = TargetBodyProvider.Get(targetType, targetTestEntityId);
		// A target with no rigidbody, or with a null transform (which is logged), is dropped
		// without any dispatch.
		if (rigidbody == null) {
			return false;
		}
		Transform transform = rigidbody.transform;
		if (transform == null) {
			Utility.Console.LogException(new Exception(StringLookup.Lookup(1458754429)));
			return false;
		}
		bool isLocalTarget = ShieldProvider.IsLocalTarget(targetType, spawnModelId);
		// The selector returns further cubes to count as destroyed given the destroyed ones;
		// MergeKilled appends them.
		FasterList<CubeEntity> killed = HitCollector.SelectTargets(targetType, targetTestEntityId, spawnModelId, destroyedCubes);
		MergeKilled(killed);
		bool result = false;
		// Only player targets update the rating. result marks a rating at or below zero for the
		// two dispatch checks below.
		if (targetType == TargetType.Player) {
			DamageApplier.UpdateActiveSet(attackerTeamId, spawnModelId, destroyedCubes, damagedCubes);
			if (DamageApplier.GetNormalizedRating(spawnModelId) <= 0f) {
				result = true;
			}
		}
		context.ResetContext();
		context.isAiming = false;
		context.isObstructed = isLocalTarget;
		context.sourceId = attackerTeamId;
		context.targetId = spawnModelId;
		context.weaponSlot = targetTestEntityId;
		context.owner = grid;
		context.body = rigidbody;
		context.hasTarget = ShieldProvider.IsLocalTarget(TargetType.Player, attackerTeamId);
		// These alias the scratch lists, so ApplyFullDamage refilling those lists changes what the
		// context carries.
		context.hitCandidates = destroyedCubes;
		context.ignoredHits = damagedCubes;
		context.targetType = targetType;
		// Damage is dispatched when some highlighted cubes survive or the target's rating has not
		// dropped to zero. Otherwise only the full-damage path below can report it.
		if (count - destroyedCubes.Count > 0 || !result) {
			DispatchDamage(context);
		}
		// result is only set for player targets. So this runs when a player's rating hit zero and
		// the target is local or no multiplayer target is reported.
		if (result && (targetType != TargetType.Player || isLocalTarget || !WorldSwitchController.IsMultiplayerTarget())) {
			context.isAiming = true;
			ApplyFullDamage(context);
		}
		return isLocalTarget;
	}
	/// <summary>
	/// Killed cubes are drained to zero health and appended to destroyedCubes. The backward pass
	/// then drops damaged cubes now at zero, so a cube is not reported as both.
	/// </summary>
	private void MergeKilled(FasterList<CubeEntity> killed) {
		for (int i = 0; i < killed.Count; i++) {
			FlushDamage(killed[i]);
			destroyedCubes.Add(killed[i]);
		}
		for (int i = damagedCubes.Count - 1; i >= 0; i--) {
			if (damagedCubes[i].currentHealth == 0) {
				damagedCubes.UnorderedRemoveAt(i);
			}
		}
	}
	/// <summary>
	/// Destroyed cubes are removed from the grid first. The context then goes to the impact
	/// presenter, chunk ticker, damage tracker and hit registrar, in that order.
	/// </summary>
	private void DispatchDamage(TargetingContext dmg) {
		if (destroyedCubes.Count > 0) {
			RemoveDestroyed(destroyedCubes, dmg.owner);
		}
		ImpactPresenter.RegisterShot(dmg);
		ShotNotifier.QueueChunkUpdate(dmg);
		DamageDistributor.UpdateTargetsOnEnter(destroyedCubes, damagedCubes, dmg.targetType, dmg.weaponSlot);
		ShotAccumulator.ProcessHit(ref dmg);
		// leftOverDmg holds the damage reported by this dispatch. Zeroing it makes the next shot
		// count from 0.
		int i = 0;
		for (int count = damagedCubes.Count; i < count; i++) {
			damagedCubes[i].leftOverDmg = 0;
		}
		int j = 0;
		for (int count2 = destroyedCubes.Count; j < count2; j++) {
			destroyedCubes[j].leftOverDmg = 0;
		}
	}
	/// <summary>
	/// When highlighted cubes exist, both lists are replaced by all of them, each drained to zero
	/// health. The registrar therefore sees the whole target destroyed; with none highlighted, the
	/// lists stay unchanged.
	/// </summary>
	private void ApplyFullDamage(TargetingContext dmg) {
		HashSet<CubeEntity> cubes = dmg.owner.GetHighlightedObjects();
		if (cubes.Count > 0) {
			destroyedCubes.FastClear();
			damagedCubes.FastClear();
			HashSet<CubeEntity>.Enumerator enumerator = cubes.GetEnumerator();
			while (enumerator.MoveNext()) {
				CubeEntity current = enumerator.Current;
				FlushDamage(current);
				destroyedCubes.Add(current);
			}
		}
		ShotAccumulator.ProcessHit(ref dmg);
	}
	/// <summary>
	/// Each cube is zeroed, deselected and refreshed. Its cell's GameObject is deactivated only
	/// when the cube data does not reuse it.
	/// </summary>
	private void RemoveDestroyed(FasterList<CubeEntity> killed, IVoxelGrid grid) {
		int i = 0;
		for (int count = killed.Count; i < count; i++) {
			CubeEntity cube = killed[i];
			cube.currentHealth = 0;
			cube.pendingDamage = 0;
			grid.DeselectObject(cube);
			if (!cube.GetCubeData().isGoReused) {
				GridCellView cell = grid.GetCellView(cube.gridPosition);
				cell.GetGameObject().SetActive(false);
			}
			cube.GetView().Refresh();
		}
	}
	/// <summary>
	/// Moves remaining health into leftOverDmg: health 30 with leftOverDmg 5 becomes 0 and 35.
	/// </summary>
	private void FlushDamage(CubeEntity projectile) {
		projectile.leftOverDmg += projectile.currentHealth;
		projectile.currentHealth = 0;
	}
	/// <summary>
	/// For the local player, only the registrar entry is removed. Otherwise the player's grid and
	/// rigidbody are looked up by target id, and every highlighted cube gets full damage with the
	/// local player as source.
	/// </summary>
	internal void ResolveHits(int receptorId, int localPlayerId) {
		if (receptorId == localPlayerId) {
			ShotAccumulator.RemoveTarget(receptorId);
			return;
		}
		int id = TargetingService.GetTargetId(TargetType.Player, receptorId);
		Rigidbody rigidbody = TargetBodyProvider.Get(TargetType.Player, id);
		context.ResetContext();
		context.targetId = receptorId;
		context.sourceId = localPlayerId;
		context.isObstructed = false;
		context.hasTarget = ShieldProvider.IsLocalTarget(TargetType.Player, localPlayerId);
		context.isAiming = true;
		context.hitCandidates = destroyedCubes;
		context.ignoredHits = damagedCubes;
		context.owner = TargetRegistry.Get(TargetType.Player, id);
		context.body = rigidbody;
		context.targetType = TargetType.Player;
		ApplyFullDamage(context);
	}
}
