/*
 * Builds machine game objects from a session's cube model, schedules timed cell modifiers, and
 * fades projectile trails. Each Build method fills the session's cube list through a
 * MachineBuilder, then collects transforms and colours, creates a rigidbody through CreateBody,
 * rebuilds bounds and batches meshes using a colour table that arrives asynchronously after
 * injection. ModifierScheduler stores pooled batches of segment values under unique float keys,
 * adds the values to grid cells, and subtracts them again on request or after four seconds.
 * TrailFadeEngine shortens and queues a trail when its node deactivates, and restores the trail
 * once the trail's countdown passes.
 */
using Simulation;
using Simulation.Hardware.Weapons;
using Simulation.RenderingLimits;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;
using UnityEngine;

#region class MachineFactory
sealed internal class MachineFactory : IInitialize, IWaitForFrameworkInitialization
{	
	[Inject] public CubeFactory EntityFactory { private get; set; }
	[Inject] public CubeCatalog PoolProvider { private get; set; }
	[Inject] public IVoxelGrid MachineRegistry { private get; set; }
	[Inject] public Svelto.Ticker.Legacy.ITicker Ticker { private get; set; }
	[Inject] public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory { private get; set; }
	[Inject] public PlayerSpawner PartPlacer { private get; set; }
	[Inject] public ProjectileSpawner WeaponSetup { private get; set; }
	[Inject] public LobbyCountdownTicker GameReadyGate { private get; set; }
	[Inject] public DataProvider JointFactory { private get; set; }
	[Inject] public BoxColliderPool RenderLimits { private get; set; }
	[Inject] public SphereColliderPool ColorProvider { private get; set; }
	[Inject] internal PartRegistryService PartRegistry { private get; set; }	

	/// <summary>
	/// Set only by OnColorTableLoaded. Every Build method reads it when colouring and batching, so
	/// builds depend on that answer having arrived first.
	/// </summary>
	ColorTable _colorTable;
	/// <summary>
	/// Holds a failed colour-table request until framework initialization, where it is reported
	/// once and then cleared.
	/// </summary>
	ServiceBehaviour _serviceFailure;
	/// <summary>
	/// Shared by every MachineBuilder this factory creates, so cached prefabs persist from one
	/// build to the next.
	/// </summary>
	Dictionary<CubeTypeID, GameObject> _prefabCache = new Dictionary<CubeTypeID, GameObject>();
	
	void IInitialize.OnDependenciesInjected () 
	{
		ConfigService request = ServiceRequestFactory.Create<ConfigService>();
		// On success the table is stored; on failure the behaviour is kept in _serviceFailure for
		// OnFrameworkInitialized to report.
		request.SetAnswer(new ServiceAnswer<ColorTable>(OnColorTableLoaded, behaviour => _serviceFailure = behaviour));
		request.Execute();
	}
	
	void IWaitForFrameworkInitialization.OnFrameworkInitialized () 
	{
		// Logs the request's own exception when there is one, otherwise a generic one. It then
		// reports the failure and clears the field so a second call does nothing.
		if (_serviceFailure != null) {
			if (_serviceFailure.exceptionThrown != null)
				UnityEngine.Debug.LogException(_serviceFailure.exceptionThrown);
			else
				UnityEngine.Debug.LogException(new Exception(StringLookup.Lookup(1458700702)));
			
			ErrorReporter.pdf(_serviceFailure);
			_serviceFailure = null;
		}
	}
	
	public void BuildPlayerMachine(ref WeaponSessionData session, bool isLocal, out ConnectionLinker linker, out RigidbodyStripper body, ScoreSnapshot cosmeticLimits)
	{
		// Builds the player's machine into the shared MachineRegistry rather than a fresh
		// CubeRegistry. Its collider layer and bounds factor (1.5) differ from those of the
		// preview build.
		MachineBuilder builder = new MachineBuilder(EntityFactory, ServiceRequestFactory, PoolProvider, _prefabCache, RenderLimits, ColorProvider, PartRegistry);
		
		session.Slots = new FasterList<CubeEntity>();			
		session.Rig = MachineRegistry;
		
		linker = builder.BuildMachine(session.Model.GetCubes(), MachineRegistry, session.Buffer, session.Slots, TargetType.Player);
		
		int cubeCount = session.Slots.Count;
		session.Muzzles = new FasterList<Transform>(cubeCount);
		FasterList<TransformEntry> batched = new FasterList<TransformEntry>(cubeCount);							
		session.Meshes = new FasterList<Renderer>();
				
		// Runs before CollectCubeTransforms. DestroyImmediate removes surplus cosmetics at once,
		// so their renderers never reach session.Meshes.
		LimitCosmetics(session, cosmeticLimits.primary, cosmeticLimits.secondary);				
		CollectCubeTransforms(session, batched, TargetType.Player);
		// Needs session.Muzzles, which CollectCubeTransforms has just filled.
		SetColliderLayers(session.Muzzles, PhysicsLayers.LayerIndex02);
		body = CreateBody(session.Muzzles, session.Slots, session.Rig, true, TargetType.Player);
		
		// Only the player body interpolates. Physics stays off until ActivatePhysicsWhenReady
		// enables it.
		body.cachedBody.interpolation = RigidbodyInterpolation.Interpolate;
		Transform root = body.cachedBody.transform;
		
		linker.boundsBuilder.Rebuild(PhysicsLayers.LayerIndex02, 1.5f, root);	
		linker.hitEffectPool.Refresh(root, PhysicsLayers.LayerIndex02, linker.boundsBuilder, session.Buffer.toOffset);
		CreateCenterMarkers(root, session.Buffer);

		ActivatePhysicsWhenReady(body.cachedBody);
				    	
		// Batching comes after the body exists because the combined parts are parented under its
		// transform. Their renderers are then appended to the non-batchable ones already gathered.
		GameObject machine = MachineInstantiator.CreateBatchedParts(_colorTable, root, batched, TargetType.Player);
		
		session.Meshes.AddRange(machine.GetComponentsInChildren<Renderer>(true));
		
		PartPlacer.SpawnPlayer(body, session.Buffer, isLocal);						
	}
	
	/// <summary>
	/// Same pipeline as the player build, with differences: a private CubeRegistry, the tertiary
	/// and quaternary cosmetic limits, layer 04 and a bounds factor of 4. It attaches display
	/// modifiers instead of gravity activation and does not spawn.
	/// </summary>
	public void BuildPreviewMachine(ref WeaponSessionData session, Vector3 position, Quaternion rotation, out ConnectionLinker linker, out RigidbodyStripper body, ScoreSnapshot cosmeticLimits)
	{
		MachineBuilder builder = new MachineBuilder(EntityFactory, ServiceRequestFactory, PoolProvider, _prefabCache, RenderLimits, ColorProvider, PartRegistry);
		
		session.Rig = new CubeRegistry();							
		session.Slots = new FasterList<CubeEntity>();
		
		linker = builder.BuildMachine(session.Model.GetCubes(), session.Rig, session.Buffer, session.Slots, TargetType.Player);
		
		int cubeCount = session.Slots.Count;

		session.Muzzles = new FasterList<Transform>(cubeCount);
		FasterList<TransformEntry> batched = new FasterList<TransformEntry>(cubeCount);
		
		session.Meshes = new FasterList<Renderer>();
				
		LimitCosmetics(session, cosmeticLimits.tertiary, cosmeticLimits.quaternary);				
		CollectCubeTransforms(session, batched, TargetType.Player);
		
		SetColliderLayers(session.Muzzles, PhysicsLayers.LayerIndex04);		
		body = CreateBody(session.Muzzles, session.Slots, session.Rig, false, TargetType.Player);
		
		Transform root = body.cachedBody.transform;
		
		linker.boundsBuilder.Rebuild(PhysicsLayers.LayerIndex04, 4f, root);
		linker.hitEffectPool.Refresh(root, PhysicsLayers.LayerIndex04, linker.boundsBuilder, session.Buffer.toOffset);		
		CreateCenterMarkers(root, session.Buffer);
	  
		AttachDisplayModifiers(body.cachedBody);
		
		GameObject machine = MachineInstantiator.CreateBatchedParts(_colorTable, root, batched, TargetType.Player);
		
		session.Meshes.AddRange(machine.GetComponentsInChildren<Renderer>(true));		
	}
	
	/// <summary>
	/// Target builds skip cosmetic limiting, collider layering and hit-effect refresh. They record
	/// their body in session.Hits, and a TeamBase is stripped down to its core cube before the
	/// bounds are rebuilt.
	/// </summary>
	internal void BuildTargetMachine(ref WeaponSessionData session, TargetType targetType, int layer, out ConnectionLinker linker)
	{		
		MachineBuilder builder = new MachineBuilder(EntityFactory, ServiceRequestFactory, PoolProvider, _prefabCache, RenderLimits, ColorProvider, PartRegistry);
		
		session.Rig = new CubeRegistry();
		session.Slots = new FasterList<CubeEntity>();
		
		linker = builder.BuildMachine(session.Model.GetCubes(), session.Rig, session.Buffer, session.Slots, targetType);
		
		int cubeCount = session.Slots.Count;

		session.Muzzles = new FasterList<Transform>(cubeCount);
		FasterList<TransformEntry> batched = new FasterList<TransformEntry>(cubeCount);
	
		session.Meshes = new FasterList<Renderer>();
		
		CollectCubeTransforms(session, batched, targetType);
		
		session.Hits = new List<RigidbodyStripper>();
		RigidbodyStripper body = CreateBody(session.Muzzles, session.Slots, session.Rig, false, targetType);
		
		session.Hits.Add(body);
				
		if (targetType == TargetType.TeamBase)
			DisableNonCoreCubes(session.Slots, session.Rig, linker);
		
		Transform root = body.cachedBody.transform;
		
		linker.boundsBuilder.Rebuild(layer, 4f, root);
		MachineInstantiator.CreateBatchedParts(_colorTable, root, batched, targetType);
		// Moves every ReparentGameObject in the target's hierarchy up to be a direct child of the
		// body root.
		ReparentChildren(body.rootObject.transform);						
	}
	
	/// <summary>
	/// Leaves only the core cube alive. Every other cube gets zero health, is deselected from the
	/// grid and has its group marked removed, while the core gets Int32.MaxValue health.
	/// </summary>
	private void DisableNonCoreCubes(FasterList<CubeEntity> cubes, IVoxelGrid grid, ConnectionLinker linker)
	{
		CubeEntity coreCube = linker.cubeGroup.iow();
					
		// Walks backwards because UnorderedRemoveAt moves the last element into slot i, and that
		// element has already been visited.
		for (int i = cubes.Count - 1; i >= 0; i--) {
			CubeEntity cube = cubes[i];
			// The core is identified by comparing hash codes.
			if (cube.GetHashCode() != coreCube.GetHashCode())
			{
				cube.currentHealth = 0;
				grid.DeselectObject(cube);
				cube.GetGroup().ipf();
				cube.GetGroup().isRemoved = true;
			} else
			{
				cube.currentHealth = Int32.MaxValue;
				cubes.UnorderedRemoveAt(i);
			}
		}
				
		// At this point the list holds only the removed cubes, so UpdateForward sees those. The
		// core is appended back afterwards, leaving it as the last element.
		linker.boundsBuilder.UpdateForward(cubes);		
		cubes.Add(coreCube);		
	}
	
	private void ActivatePhysicsWhenReady(Rigidbody body)
	{	
		if (body != null) {
			// In test mode gravity and dynamics start immediately; otherwise they wait for the
			// lobby countdown to finish. A null body is ignored.
			if (GameReadyGate.IsTestMode()) {
				body.isKinematic = false;
				body.useGravity = true;
			} else {
				GameReadyGate.OnCountdownFinished += delegate { 
					body.isKinematic = false;
					body.useGravity = true;
				};
			}			
		}
	}
	
	/// <summary>
	/// Adds two markers under root. The centre sits at pair.toOffset and becomes
	/// pair.fromTransform. A second one is pushed forward along z and becomes pair.toTransform.
	/// </summary>
	private void CreateCenterMarkers(Transform root, TransformPair pair)
	{		
		GameObject centerObject = new GameObject(StringLookup.Lookup(1458700736));
		centerObject.AddComponent<MachineCenter>();
		Transform marker = centerObject.transform;
		marker.parent = root;			
		marker.localPosition = pair.toOffset;
		pair.fromTransform = marker;
		
		GameObject frontObject = new GameObject(StringLookup.Lookup(1458700585));
		marker = frontObject.transform;
		marker.parent = root;	
		// The forward push is about a sixth of fromOffset.z; for example, fromOffset.z = 6 places
		// the front marker 0.9996 units ahead of the centre.
		var offset = new Vector3(0f, 0f, pair.fromOffset.z * 0.1666f);
		
		marker.localPosition = pair.toOffset + offset;
		pair.toTransform = marker;			
	}
	
	/// <summary>
	/// Moves every collider in each cube's hierarchy to the given layer. Colliders already on
	/// LayerIndex19 keep their layer.
	/// </summary>
	private void SetColliderLayers(FasterList<Transform> transforms, int layer)
	{
		for (int i = 0; i < transforms.Count; i++) {
			Transform cubeTransform = transforms[i];
			
			Collider[] colliders = cubeTransform.GetComponentsInChildren<Collider>();			
			for (int j = 0; j < colliders.Length; j++)
			{
				var colliderObject = colliders[j].gameObject;
				if (colliderObject.layer != PhysicsLayers.LayerIndex19)
					colliderObject.layer = layer;
			}				
		}
	}
	
	private void ReparentChildren(Transform root)
	{
		ReparentGameObject[] children = root.GetComponentsInChildren<ReparentGameObject>();
		for(int i = 0; i < children.Length; i++)
			children[i].transform.parent = root;
	}
	
	/// <summary>
	/// Counts cosmetic cubes from the end of the list and destroys the GameObject of any cosmetic
	/// beyond its cap. Weapon trails, vapour trails and league badges share trailCount against
	/// maxTrails, and lights count against maxLights.
	/// </summary>
	private void LimitCosmetics(WeaponSessionData session, uint maxTrails, uint maxLights)
	{
		IVoxelGrid grid = session.Rig;
		
		FasterList<CubeEntity> cubes = session.Slots;
		uint trailCount = 0;
		uint lightCount = 0;
		
		// Because the walk is backwards, cubes near the end of the list keep their cosmetics. With
		// maxTrails = 2 and three trail-type cubes, the one nearest the front is destroyed.
		for (int i = cubes.Count - 1; i >= 0; i-- ) 
		{
			CubeEntity cube = cubes[i];
			
			if (cube.GetCubeData().itemType == ItemType.Cosmetic) {
				GameObject cubeObject = grid.GetVoxelObject(cube.gridPosition);
					
				Component cosmetic = null;
			
				// Only the first matching kind, checked in this order, is counted for a cube. A
				// cube with both a trail and a light counts only as a trail.
				Xft.XWeaponTrail weaponTrail = cubeObject.GetComponentInChildren<Xft.XWeaponTrail>();  
				if (weaponTrail != null) {
					trailCount++;
					cosmetic = weaponTrail;
					if (trailCount > maxTrails)
						UnityEngine.Object.DestroyImmediate(cosmetic.gameObject);				
				}                   
				else {
					LightSwitcher lightSwitcher = cubeObject.GetComponentInChildren<LightSwitcher>();  
					if (lightSwitcher != null) {
						lightCount++;
						cosmetic = lightSwitcher;					
						if (lightCount > maxLights)
							UnityEngine.Object.DestroyImmediate(cosmetic.gameObject);				
					}
					else {
						VaporTrailRendererSimRef vaporTrail = cubeObject.GetComponentInChildren<VaporTrailRendererSimRef>();
						if (vaporTrail != null)	{
							trailCount++;
							cosmetic = vaporTrail;							
							if (trailCount > maxTrails)
								UnityEngine.Object.DestroyImmediate(cosmetic.gameObject);														
						}
						else
						{
							LeagueBadgeSimRef leagueBadge = cubeObject.GetComponentInChildren<LeagueBadgeSimRef>();
							if (leagueBadge != null)  {
								trailCount++;
								cosmetic = leagueBadge;							
								if (trailCount > maxTrails)
									UnityEngine.Object.DestroyImmediate(cosmetic.gameObject);								
							}	
						}
					}
				}													
			}
		}
	}
				
	/// <summary>
	/// For every cube, records its transform in session.Muzzles and colours it. Batchable cubes go
	/// to the batched list for a combined mesh; the renderers of all others go straight into
	/// session.Meshes.
	/// </summary>
	private void CollectCubeTransforms(WeaponSessionData session, FasterList<TransformEntry> batched, TargetType targetType)
	{
		IVoxelGrid grid = session.Rig;
		
		FasterList<CubeEntity> cubes = session.Slots;
		FasterList<Transform> transforms = session.Muzzles;
		FasterList<Renderer> renderers = session.Meshes;
		
		for (int i = cubes.Count - 1; i >= 0; i--) {	
			CubeEntity cube = cubes[i];
			GameObject cubeObject = grid.GetVoxelObject(cube.gridPosition);
			Transform cubeTransform = cubeObject.transform;
		
			if (cube.GetCubeData().isBatchable) 
				batched.Add(new TransformEntry(cubeTransform, cube));
			else
				renderers.AddRange(cubeObject.GetComponentsInChildren<Renderer>(true));
	
			transforms.Add(cubeTransform);
			
			ApplyCubeColor(cubeObject, cube, targetType);
		}
	}
	
	/// <summary>
	/// Batchable cubes take the primary colour of their palette entry as paintColor. Non-batchable
	/// cubes get a colour updater only on Player machines, so other target types leave them as
	/// built.
	/// </summary>
	private void ApplyCubeColor(GameObject cubeObject, CubeEntity cube, TargetType targetType)
	{
		if (cube.GetCubeData().isBatchable) {
			cube.paintColor = _colorTable[cube.PaletteIndex].GetPrimaryColor();
		} else if (targetType == TargetType.Player) {
			var colorUpdater = cubeObject.AddComponent<MachinePartColorUpdater>();
			colorUpdater.Initialize(_colorTable[cube.PaletteIndex]);
		}
	}
	
	/// <summary>
	/// Creates the weapon body over the collected transforms, then hands it to WeaponSetup.Spawn
	/// with the local flag.
	/// </summary>
	private RigidbodyStripper CreateBody(FasterList<Transform> transforms, FasterList<CubeEntity> cubes, IVoxelGrid grid, bool isLocal, TargetType targetType) 
	{	
		RigidbodyStripper body = WeaponBodyFactory.CreateWeaponBody(transforms, cubes, grid, targetType);
		
		WeaponSetup.Spawn(body.cachedBody, grid, targetType, isLocal);
		
		return body;
	}
	
	/// <summary>
	/// Used only for preview machines. Both objects are initialised with the body and the injected
	/// ticker.
	/// </summary>
	private void AttachDisplayModifiers(Rigidbody body)
	{		
		var rateModifier = new HalfRateModifier();
		rateModifier.Initialize(body, Ticker);
			
		var operation = new ProtocolOperation();
		operation.StartSampling(body, JointFactory.ajvz(), Ticker);									
	}
	
	void OnColorTableLoaded(ColorTable colorTable)
	{
		_colorTable = colorTable;
	}						
}
#endregion

#region class ModifierScheduler
sealed internal class ModifierScheduler : Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.ITickableBase
{	
	[Inject] public WeaponTargetMap ComponentLookup { private get; set; }
	[Inject] public TargetLockTracker Conditions { private get; set; }
	[Inject] public TargetRegistryService TargetResolver { private get; set; }
	[Inject] public ElapsedTimer TimeSource { private get; set; }

	/// <summary>
	/// Batches keyed by float. Tick treats each key as a time in seconds and expires it four
	/// seconds later, so keys must stay unique within each dictionary.
	/// </summary>
	System.Collections.Generic.Dictionary<float, ModifierScheduler.ModifierBatch> _chargeBatches = new System.Collections.Generic.Dictionary<float, ModifierScheduler.ModifierBatch>();
	System.Collections.Generic.Dictionary<float, ModifierScheduler.ModifierBatch> _shotBatches = new System.Collections.Generic.Dictionary<float, ModifierScheduler.ModifierBatch>();
	
	/// <summary>
	/// Scratch list for keys expired during one Tick, because a dictionary cannot be changed while
	/// it is being enumerated.
	/// </summary>
	Svelto.DataStructures.FasterList<float> _expired = new Svelto.DataStructures.FasterList<float>();
			
	ModifierScheduler.ModifierPool _pool = new ModifierScheduler.ModifierPool();

	/// <summary>
	/// Does nothing when the data has no segments. Otherwise it stores a pooled batch of the
	/// segments under the charge value and adds their values to the target cells.
	/// </summary>
	public void ApplyChargeModifiers(WeaponCubeData data, TargetType targetType)
	{
		if (data.Segments.Count > 0)
		{
			float charge = data.GetCharge();
			// Bumps the charge until it is a free key. If AddCharge leaves the value unchanged,
			// the loop stops rather than spinning and that key is used as is. The adjusted charge
			// stays on data, which lets RevertChargeModifiers find the same key later.
			while (_chargeBatches.ContainsKey(data.GetCharge()))
			{
				data.AddCharge();
				if (charge == data.GetCharge()) break;
				charge = data.GetCharge();
			}
			
			_chargeBatches[data.GetCharge()] = _pool.Take().Set(targetType, data.Segments);
			ApplyChargeEffects(_chargeBatches[data.GetCharge()].Effects, targetType, true);
		}
	}

	public void ApplyShotModifiers(WeaponShotData shot, TargetType targetType)
	{
		float cooldown = shot.Cooldown;
		// Same unique-key search as for charges, applied to shot.Cooldown. After the loop the
		// local cooldown equals shot.Cooldown, and that value becomes the key.
		while (_shotBatches.ContainsKey(shot.Cooldown))
		{
			shot.IncreaseCooldown();
			if (cooldown == shot.Cooldown) break;
			cooldown = shot.Cooldown;
		}

		// Take hands back a cleared batch, so Effects holds only this shot's entries. A null or
		// empty Entries still stores an empty batch under the key.
		var batch = _pool.Take();
		batch.Target = targetType;

		if (shot.Entries != null && shot.Entries.Count > 0)
			batch.Effects.AddRange(shot.Entries);
		
		ApplyShotEffects(batch.Effects, targetType, true);
		
		_shotBatches[cooldown] = batch;
	}
	
	/// <summary>
	/// Reverts only when the data's index is a registered Player and that player is the local
	/// target. A missing key only logs a warning.
	/// </summary>
	public void RevertChargeModifiers(WeaponCubeData data, TargetType targetType)
	{
		if (TargetResolver.IsRegistered(TargetType.Player, data.Index))
		{
			int targetId = TargetResolver.GetTargetId(TargetType.Player, data.Index);
			if (Conditions.IsLocalTarget(TargetType.Player, targetId))
			{
				if (_chargeBatches.ContainsKey(data.GetCharge()))  
				{
					// Subtracts the same values that Apply added, then returns the batch to the
					// pool before removing its key.
					ApplyChargeEffects(_chargeBatches[data.GetCharge()].Effects, targetType, false);
					_pool.Release(_chargeBatches[data.GetCharge()]);
					_chargeBatches.Remove(data.GetCharge());
				}
				else
				{
					Utility.Console.LogWarning(StringLookup.Lookup(1458827500));
				}
			}
		}
	}

	/// <summary>
	/// Mirror of RevertChargeModifiers for shots, keyed by the current shot.Cooldown.
	/// </summary>
	public void RevertShotModifiers(WeaponShotData shot, TargetType targetType)
	{
		if (TargetResolver.IsRegistered(TargetType.Player, shot.Owner))
		{
			int targetId = TargetResolver.GetTargetId(TargetType.Player, shot.Owner);
			if (Conditions.IsLocalTarget(TargetType.Player, targetId))
			{
				if (_shotBatches.ContainsKey(shot.Cooldown))
				{
					ApplyShotEffects(_shotBatches[shot.Cooldown].Effects, targetType, false);
					_pool.Release(_shotBatches[shot.Cooldown]);
					_shotBatches.Remove(shot.Cooldown);
				}
				else
				{
					Utility.Console.LogWarning(StringLookup.Lookup(1458827463));
				}
			}
		}
	}
		
	/// <summary>
	/// Adds (apply) or subtracts segment values on each cell's queuedHeal, so a later call with
	/// apply false undoes an earlier one exactly. Segments whose machine is not in ComponentLookup
	/// are skipped.
	/// </summary>
	private void ApplyChargeEffects(FasterList<CubeSegment> segments, TargetType targetType, bool apply)
	{
		int group = 0;
		IVoxelGrid weapon = null;
		for (int i = 0; i < segments.Count; i++)
		{
			CubeSegment segment = segments[i];

			if (ComponentLookup.Contains(targetType, segment.machineId))
			{
				// The null check forces a lookup on the first segment even when its machineId is
				// 0. After that, the grid is looked up again only when the machine id changes.
				if (weapon == null || group != segment.machineId)
				{
					group = segment.machineId;
					weapon = ComponentLookup.Get(targetType, group);
				}

				GridCellView cell = weapon.GetCellView(segment.gridPosition);
				if (apply)
					cell.GetTarget().queuedHeal += segment.value;
				else
					cell.GetTarget().queuedHeal -= segment.value;
			}
		}
	}
	
	/// <summary>
	/// Same as ApplyChargeEffects but works on pendingDamage, and it also skips segments whose
	/// looked-up grid is null.
	/// </summary>
	private void ApplyShotEffects(FasterList<CubeSegment> segments, TargetType targetType, bool apply)
	{
		int group = 0;
		IVoxelGrid weapon = null;
		for (int i = 0; i < segments.Count; i++)
		{
			CubeSegment segment = segments[i];

			if (ComponentLookup.Contains(targetType, segment.machineId))
			{
				if (weapon == null || group != segment.machineId)
				{
					group = segment.machineId;
					weapon = ComponentLookup.Get(targetType, group);
				}

				if (weapon != null)
				{
					GridCellView cell = weapon.GetCellView(segment.gridPosition);
					if (apply)
						cell.GetTarget().pendingDamage += segment.value;
					else
						cell.GetTarget().pendingDamage -= segment.value;
				}
			}
		}
	}
	
	/// <summary>
	/// Expires batches whose key is more than four seconds behind the timer. For example, key 10.0
	/// expires once elapsed time passes 14.0. Their values are reverted here, unlike the Revert
	/// methods, without any local-player check.
	/// </summary>
	public void Tick(float deltaTime)
	{
		float time;
		_expired.FastClear();

		var chargeEnumerator = _chargeBatches.GetEnumerator();  
		while (chargeEnumerator.MoveNext())
		{
			time = chargeEnumerator.Current.Key;       
			var batch = chargeEnumerator.Current.Value;
			if (time + 4f < TimeSource.GetElapsedSeconds())
			{
				_expired.Add(time);
				ApplyChargeEffects(batch.Effects, batch.Target, false);
			}
		}
		var shotEnumerator = _shotBatches.GetEnumerator();  
		while (shotEnumerator.MoveNext())
		{
			time = shotEnumerator.Current.Key;         
			var batch = shotEnumerator.Current.Value;
			if (time + 4f < TimeSource.GetElapsedSeconds())
			{
				_expired.Add(time);
				ApplyShotEffects(batch.Effects, batch.Target, false);
			}
		}
		
		// A key can be expired from both dictionaries and appear twice here. The ContainsKey
		// checks make the second pass a no-op, so no batch is released twice.
		for (int i = 0; i < _expired.Count; i++)
		{
			time = _expired[i];
			if (_chargeBatches.ContainsKey(time)) 
				_pool.Release(_chargeBatches[time]);
			
			if (_shotBatches.ContainsKey(time))
				_pool.Release(_shotBatches[time]);

			_chargeBatches.Remove(time);
			_shotBatches.Remove(time);
		}
	}

	/// <summary>
	/// Stack of reusable batches, seeded with 20 and grown by 10 whenever it runs dry. Release does
	/// not clear a batch; Take does.
	/// </summary>
	sealed class ModifierPool
	{
		System.Collections.Generic.Stack<ModifierScheduler.ModifierBatch> _batches = new System.Collections.Generic.Stack<ModifierScheduler.ModifierBatch>();
		
		public ModifierPool()
		{
			Fill(20);
		}
		
		public ModifierScheduler.ModifierBatch Take()
		{
			if (_batches.Count == 0) 
				Fill(10);
			var batch = _batches.Pop();
			batch.Effects.FastClear();
			return batch;
		}
		
		public void Release(ModifierScheduler.ModifierBatch batch)
		{
			_batches.Push(batch);
		}
		
		void Fill(int count)
		{
			for (int i = 0; i < count; i++)
				_batches.Push(new ModifierScheduler.ModifierBatch());				
		}
	}

	sealed class ModifierBatch
	{
		public TargetType Target;
		public Svelto.DataStructures.FasterList<CubeSegment> Effects = new Svelto.DataStructures.FasterList<CubeSegment>(32);
		
		/// <summary>
		/// Appends rather than replaces, so it relies on Take having cleared Effects. Returns
		/// itself so the result can be stored directly.
		/// </summary>
		public ModifierScheduler.ModifierBatch Set(TargetType targetType, System.Collections.Generic.ICollection<CubeSegment> segments)
		{
			Target = targetType;
			Effects.AddRange(segments);
			return this;
		} 	
	}	
}
#endregion

#region class TrailFadeEngine
sealed internal class TrailFadeEngine : Svelto.Ticker.Legacy.ITickable, Svelto.ECS.Internal.INodesEngine
{
	/// <summary>
	/// Registered nodes by ID, looked up when a node's state-change event fires. Dictionary.Add
	/// throws if the same ID is added twice.
	/// </summary>
	System.Collections.Generic.Dictionary<int, TrailNode> _nodes = new System.Collections.Generic.Dictionary<int, TrailNode>(200);	
	/// <summary>
	/// Trails currently fading, each waiting for its ixm.disableCountdown time to pass.
	/// </summary>
	FasterList<TrailNode> _fading = new FasterList<TrailNode>(100);
			
	public System.Type[] AcceptedNodes()
	{
		return new System.Type[] { typeof(TrailNode) };
	}
	
	public void Add(Svelto.ECS.INode node)
	{
		if (node is TrailNode trailNode)
		{
			_nodes.Add(trailNode.ID, trailNode);
			// Subscribing here and unsubscribing in Remove keeps OnDeactivated firing only for
			// nodes still in _nodes.
			trailNode.ixn.GetStateChanged().subscribers += OnDeactivated;
			trailNode.ixm.__nf8b960a785991f84cffce757(true);
		}
	}
	
	public void Remove(Svelto.ECS.INode node)
	{
		if (node is TrailNode trailNode)
		{
			_nodes.Remove(trailNode.ID);
			trailNode.ixn.GetStateChanged().subscribers -= OnDeactivated;
		}
	}
		
	public void Tick(float deltaTime)
	{
		if (_fading.Count > 0)
			for (int i = _fading.Count - 1; i >= 0; i--) {
				TrailNode trailNode = _fading[i];
				if (UnityEngine.Time.timeSinceLevelLoad >= trailNode.ixm.disableCountdown) {
					RestoreTrail(trailNode);
					_fading.UnorderedRemoveAt(i);
				}
			}
	}
	
	/// <summary>
	/// Lets a trail emitted for only a short time fade over that time instead of the full trail
	/// time. For example, with a full time of 0.5, level time 10.2 and GetRangeMax() returning
	/// 10.0, the trail time becomes 0.2 and the countdown 10.4.
	/// </summary>
	void OnDeactivated(ActivationStateComponent component, int nodeId)
	{		
		// Throws if the node id was never added.
		var trailNode = _nodes[nodeId];
		
		var trail = trailNode.ixm.projectileTrail;
		
		var elapsed = UnityEngine.Time.timeSinceLevelLoad - trailNode.ixo.GetRangeMax();
		
		if (elapsed < trailNode.ixm.GetFullTrailTime())
		{
			trail.time = elapsed;
		}

		trailNode.ixm.disableCountdown = trail.time + UnityEngine.Time.timeSinceLevelLoad;

		_fading.Add(trailNode);
		
		trailNode.ixm.disableOnHit.SetActive(false);
	}
	
	/// <summary>
	/// Resets the trail to empty and full length for reuse. It deactivates the node's ixp transform
	/// object and re-enables the trail and disableOnHit objects.
	/// </summary>
	void RestoreTrail(TrailNode trailNode)
	{
		trailNode.ixm.projectileTrail.Clear();
		trailNode.ixm.projectileTrail.time = trailNode.ixm.GetFullTrailTime();
		trailNode.ixp.Transform.gameObject.SetActive(false);
		trailNode.ixm.projectileTrail.gameObject.SetActive(true);
		trailNode.ixm.disableOnHit.SetActive(true);
	}
}
#endregion
