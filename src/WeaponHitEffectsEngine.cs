/*
 * Spawns pooled particle effects and sounds where weapon hits land. Add records each MachineNode3
 * under its team item descriptor, subscribes player and AI machines to their own hit events, and
 * preallocates pool entries for that machine's effect prefabs; Remove drops those subscriptions.
 * Hits come in through those events or through the observer given to the second constructor, which
 * routes them by target type to the same handlers. Each handler looks up the machine, picks the
 * local or other variant of a prefab, takes an instance from a pool keyed by prefab name, places
 * it at the hit and may post an audio event.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Simulation.Hardware.Weapons;
using UnityEngine;

sealed class WeaponHitEffectsEngine : INodesEngine, IWaitForFrameworkDestruction
{
	GameObjectPool             _pool;
	ParticleSystemUpdatePool   _particlePool;
	AiTeamService              _aiTeamService;
	MachineLoader              _machineLoader;

	/// <summary>
	/// Factories handed to the pools for creating new instances. They are built once in the
	/// constructor, so the same delegate objects are reused on every Preallocate and Use call.
	/// </summary>
	readonly Func<GameObject>                      _instantiateAudioBehaviour;
	readonly Func<GameObject>                      _instantiateShipHitTeamGO;
	readonly Func<ParticleSystemUpdateBehaviour>   _instantiateShipHitDamagePSU;
	readonly Func<GameObject>                      _instantiateShipHitSelfGO;
	readonly Func<GameObject>                      _instantiateEnviroImpactGO;
	readonly Func<GameObject>                      _instantiateProtoniumDamageGO;
	readonly Func<GameObject>                      _instantiateFusionShieldGO;
	readonly Func<GameObject>                      _instantiateEqualizerHitGO;

	/// <summary>
	/// Prefabs the factories clone. The factories take no argument and read these fields, so every
	/// Preallocate or Use call assigns the matching field first, and the fields change with each
	/// hit.
	/// </summary>
	GameObject _equalizerHitParticle;
	GameObject _shipHitTeamParticle;
	GameObject _shipHitDamageParticle;
	GameObject _shipHitSelfParticle;
	GameObject _enviroImpactParticle;
	GameObject _protoniumDamageParticle;
	GameObject _fusionShieldParticle;

	EventObserver _hitObserver;

	/// <summary>
	/// Every hit handler indexes this directly, so a descriptor missing here throws; only
	/// OnLocalPlayerOrEnemyHit checks first. A later node with the same descriptor replaces the
	/// earlier one.
	/// </summary>
	Dictionary<ItemDescriptor, MachineNode3> _relevantEntityList = new Dictionary<ItemDescriptor, MachineNode3>();

	public WeaponHitEffectsEngine()
	{
		_instantiateAudioBehaviour = InstantiateAudioBehaviourGO;
		_instantiateEnviroImpactGO = InstantiateEnviroImpactGO;
		_instantiateShipHitTeamGO = InstantiateShipHitTeamGO;
		_instantiateShipHitDamagePSU = InstantiateShipHitDamagePSU;

		// Like the bound methods, these lambdas read the prefab field when called, not when
		// created.
		_instantiateShipHitSelfGO = delegate() {
			return _pool.AddRecycleOnDisableForParticlesGO(_shipHitSelfParticle, true, true);
		};

		_instantiateProtoniumDamageGO = InstantiateProtoniumDamageGO;
		_instantiateFusionShieldGO = InstantiateFusionShieldGO;

		_instantiateEqualizerHitGO = delegate() {
			return _pool.AddRecycleOnDisableForParticlesGO(_equalizerHitParticle, true, true);
		};
	}

	/// <summary>
	/// Only this constructor subscribes to the observer; OnFrameworkDestroyed then removes that
	/// action.
	/// </summary>
	public WeaponHitEffectsEngine(EventObserver enemyHitObserver) : this()
	{
		_hitObserver = enemyHitObserver;
		_hitObserver.AddAction(OnLocalPlayerOrEnemyHit);
	}

	/// <summary>
	/// _pool and _particlePool must be injected before Add, which preallocates through them.
	/// </summary>
	[Inject]
	public GameObjectPool GameObjectsPool
	{
		get
		{
			return _pool;
		}
		private set
		{
			_pool = value;
		}
	}

	[Inject]
	public ParticleSystemUpdatePool ParticlePool
	{
		get
		{
			return _particlePool;
		}
		private set
		{
			_particlePool = value;
		}
	}

	/// <summary>
	/// Both are passed only to the ground clearance check in OnStartHeatEnemy.
	/// </summary>
	[Inject]
	public AiTeamService SecondaryPool
	{
		get
		{
			return _aiTeamService;
		}
		private set
		{
			_aiTeamService = value;
		}
	}

	[Inject]
	public MachineLoader TertiaryPool
	{
		get
		{
			return _machineLoader;
		}
		private set
		{
			_machineLoader = value;
		}
	}

	/// <summary>
	/// Add and Remove cast each node to MachineNode3 and read its members without a null check.
	/// </summary>
	public Type[] AcceptedNodes()
	{
		return new[] { typeof(MachineNode3) };
	}

	public void Add(INode node)
	{
		var relevantEntityView = node as MachineNode3;

		_relevantEntityList[relevantEntityView.Team.itemDescriptor] = relevantEntityView;

		// Only player and AI machines get direct hit-event subscriptions, while every added
		// machine still gets preallocated effects.
		if (relevantEntityView.Input.IsPlayer() || relevantEntityView.Input.IsAI())
		{
			SubscribeToLocalShipEvents(relevantEntityView.Cube);
		}
		// The enemy flag decides which variant of each prefab is preallocated.
		PreallocateParticleEffectAndAudioBehaviourPlayer(relevantEntityView, relevantEntityView.Input.IsEnemy());
	}

	public void Remove(INode node)
	{
		var relevantEntityView = node as MachineNode3;

		// This is the same condition as in Add, so exactly the handlers added there are removed;
		// the dictionary entry stays.
		if (relevantEntityView.Input.IsPlayer() || relevantEntityView.Input.IsAI())
		{
			var relevant = relevantEntityView.Cube;
			relevant.hitEnemy.subscribers           -= OnStartHeatEnemy;
			relevant.hitEnemySplash.subscribers     -= OnStartHeatEnemySplash;
			relevant.hitSelf.subscribers            -= OnStartHitMe;
			relevant.hitEnvironment.subscribers     -= OnStartHeatEnvironment;
			relevant.hitProtonium.subscribers       -= OnStartHitProtoniumBase;
			relevant.hitFusionShield.subscribers    -= OnStartHitFusionShield;
			relevant.hitEqualizer.subscribers       -= OnStartHitPowerCrystal;
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// Null after the parameterless constructor.
		if (_hitObserver != null)
			_hitObserver.RemoveAction(OnLocalPlayerOrEnemyHit);
	}

	void OnLocalPlayerOrEnemyHit(ref SpawnDescriptor hitEffectData)
	{
		var entityID = hitEffectData.descriptor;

		// Hits for machines never passed to Add are ignored.
		if (!_relevantEntityList.ContainsKey(entityID))
			return;

		// Handlers ignore their HitEvents argument, so null is passed. Melee changes the route: on
		// a player it shows the self-hit effect, on the environment the splash effect, and on a
		// crystal the self-hit effect again. Target types without a case do nothing.
		switch (hitEffectData.TeamType)
		{
			case TargetType.Player:
				{
					if (hitEffectData.IsMelee)
						OnStartHitMe(null, hitEffectData);
					else
						OnStartHeatEnemy(null, hitEffectData);
				}
				break;
			case TargetType.Environment:
				{
					if (hitEffectData.IsMelee)
						OnStartHeatEnemySplash(null, hitEffectData);
					else
						OnStartHeatEnvironment(null, hitEffectData);
				}
				break;
			case TargetType.FusionShield:
				{
					OnStartHitFusionShield(null, hitEffectData);
				}
				break;
			case TargetType.TeamBase:
				{
					OnStartHitProtoniumBase(null, hitEffectData);
				}
				break;
			case TargetType.EqualizerCrystal:
				{
					if (!hitEffectData.IsMelee)
						OnStartHitPowerCrystal(null, hitEffectData);
					else
						OnStartHitMe(null, hitEffectData);
				}
				break;
		}
	}

	/// <summary>
	/// These subscriptions must mirror the removals in Remove.
	/// </summary>
	void SubscribeToLocalShipEvents(HitEvents ent)
	{
		ent.hitEnemy.subscribers                += OnStartHeatEnemy;
		ent.hitEnemySplash.subscribers          += OnStartHeatEnemySplash;
		ent.hitSelf.subscribers                 += OnStartHitMe;
		ent.hitEnvironment.subscribers          += OnStartHeatEnvironment;
		ent.hitProtonium.subscribers            += OnStartHitProtoniumBase;
		ent.hitFusionShield.subscribers         += OnStartHitFusionShield;
		ent.hitEqualizer.subscribers            += OnStartHitPowerCrystal;
	}

	/// <summary>
	/// redOrBlue comes from IsEnemy and selects the enemy variants. Each prefab field is set before
	/// its Preallocate call because the factory reads it. The fields are shared, so they end up
	/// holding the last added machine's prefabs.
	/// </summary>
	void PreallocateParticleEffectAndAudioBehaviourPlayer(MachineNode3 ent, bool redOrBlue)
	{
		GameModeType gameMode = WorldSwitchController.GetGameMode();
		// Base and crystal effects only exist in the Normal mode, so other modes skip their pool
		// entries.
		if (gameMode == GameModeType.Normal)
		{
			_protoniumDamageParticle = redOrBlue ? ent.Inventory.GetEnemyPrefab() : ent.Inventory.GetPrefab();
			_pool.Preallocate(_protoniumDamageParticle.name, 1, _instantiateProtoniumDamageGO);

			_equalizerHitParticle = redOrBlue ? ent.Visual.GetSecondaryObject() : ent.Visual.GetPrimaryObject();
			_pool.Preallocate(_equalizerHitParticle.name, 2, _instantiateEqualizerHitGO);
		}

		_shipHitTeamParticle = redOrBlue ? ent.Grid.prefab_E : ent.Grid.GetPrefab();
		_shipHitDamageParticle = redOrBlue ? ent.Renderer.GetSecondaryObject() : ent.Renderer.GetPrimaryObject();
		_fusionShieldParticle = redOrBlue ? ent.Health.GetEnemyPrefab() : ent.Health.GetPrefab();
		_enviroImpactParticle = ent.Sound.GetPrefab();
		_shipHitSelfParticle = ent.Collider.GetTargetObject();

		_pool.Preallocate(_shipHitTeamParticle.name, 1, _instantiateShipHitTeamGO);
		_particlePool.Preallocate(_shipHitDamageParticle.name, 1, _instantiateShipHitDamagePSU);
		_pool.Preallocate(_fusionShieldParticle.name, 1, _instantiateFusionShieldGO);
		_pool.Preallocate(_enviroImpactParticle.name, 1, _instantiateEnviroImpactGO);
		_pool.Preallocate(_shipHitSelfParticle.name, 1, _instantiateShipHitSelfGO);

		// Audio emitters are pooled under key 1 instead of a prefab name, and
		// PlayParticleAudioPrefab uses the same key.
		_pool.Preallocate(1, 1, _instantiateAudioBehaviour);
	}

	void OnStartHeatEnemy(HitEvents ent, SpawnDescriptor data)
	{
		MachineNode3 particleRelevant = _relevantEntityList[data.descriptor];
		bool isOnMyTeam = data.IsLocal;
		GameObject inst;
		Vector3 pos = data.Position;
		Quaternion rot = data.Rotation;

		// When IsWithinGroundClearance returns false, the damage particle is used with its
		// emission scaled; when it returns true, the team-hit prefab is used. Local hits take the
		// secondary or enemy variant.
		bool isFiringLocalTeam = TransformUtility.IsWithinGroundClearance(data.firingRigidbody, data.TeamType, particleRelevant.Body.GetEndurance(), SecondaryPool, TertiaryPool);
		OwnershipData shipRelevantPrefabs = particleRelevant.Grid;

		if (!isFiringLocalTeam)
		{
			inst = isOnMyTeam ? particleRelevant.Renderer.GetSecondaryObject() : particleRelevant.Renderer.GetPrimaryObject();
			var psu = UseShipHitDamageParticle(inst);
			// TargetId is treated as a percentage: 75 sets emission to 0.75, and the same value
			// feeds the audio parameter.
			psu.SetParticleEmissionPercent(data.TargetId / 100f);
			ShipParticlesAndAudio(psu.gameObject, pos, rot);
		}
		else
		{
			inst = isOnMyTeam ? shipRelevantPrefabs.prefab_E : shipRelevantPrefabs.GetPrefab();
			ShipParticlesAndAudio(UseShipHitTeamParticle(inst), pos, rot);
		}

		// Sound priority: the homing missile event comes first, then the hit-me sound for a local
		// self-collision, otherwise the enemy-hit-other sound.
		if (data.IsHomingMissile)
			PlayParticleAudioPrefab(shipRelevantPrefabs.GetEventName(), data.Position, data.TargetId);
		else if (isOnMyTeam && data.SelfCollision)
			PlayParticleAudioPrefab(shipRelevantPrefabs.audioEventHitMe, data.Position, data.TargetId);
		else
			PlayParticleAudioPrefab(shipRelevantPrefabs.audioEventEnemyHitOther, data.Position, data.TargetId);
	}

	/// <summary>
	/// Splash hits always use the damage particle, with emission from TargetId as in
	/// OnStartHeatEnemy.
	/// </summary>
	void OnStartHeatEnemySplash(HitEvents ent, SpawnDescriptor data)
	{
		MachineNode3 particleRelevant = _relevantEntityList[data.descriptor];
		bool isOnMyTeam = data.IsLocal;
		Vector3 pos = data.Position;
		Quaternion rot = data.Rotation;

		var damagePrefabs = particleRelevant.Renderer;

		GameObject inst = isOnMyTeam ? damagePrefabs.GetSecondaryObject() : damagePrefabs.GetPrimaryObject();
		var psu = UseShipHitDamageParticle(inst);
		psu.SetParticleEmissionPercent(data.TargetId / 100f);
		ShipParticlesAndAudio(psu.gameObject, pos, rot);

		// The sound depends on the target. The environment uses the damage prefabs' label, a
		// player follows the same order as OnStartHeatEnemy, and other types play none.
		if (data.TeamType == TargetType.Environment)
		{
			PlayParticleAudioPrefab(damagePrefabs.GetLabel(), pos, data.TargetId);
		}
		else if (data.TeamType == TargetType.Player)
		{
			OwnershipData shipRelevantPrefabs = particleRelevant.Grid;

			if (data.IsHomingMissile)
				PlayParticleAudioPrefab(shipRelevantPrefabs.GetEventName(), data.Position, data.TargetId);
			else if (isOnMyTeam && data.SelfCollision)
				PlayParticleAudioPrefab(shipRelevantPrefabs.audioEventHitMe, data.Position, data.TargetId);
			else
				PlayParticleAudioPrefab(shipRelevantPrefabs.audioEventEnemyHitOther, data.Position, data.TargetId);
		}
	}

	void OnStartHeatEnemyAudio(string key, string param , int value , GameObject go)
	{
		// Scales the value to a fraction, so 40 becomes 0.4.
		EventManager.Instance.SetParameter(key, param, value /  100f, go);
	}

	/// <summary>
	/// The effect prefab and sound label both come from the machine's Collider component, and this
	/// handler does not vary by team.
	/// </summary>
	void OnStartHitMe(HitEvents a, SpawnDescriptor d)
	{
		var particleRelevant                = _relevantEntityList[d.descriptor];
		Vector3 pos                         = d.Position;
		Quaternion rot                      = d.Rotation;
		VisualComponent prefab              = particleRelevant.Collider;
		var go                              = prefab.GetTargetObject();

		ShipParticlesAndAudio(UseShipHitSelfParticle(go), pos, rot);
		PlayParticleAudioPrefab(prefab.GetTargetLabel(), pos, d.TargetId);
	}

	void OnStartHeatEnvironment(HitEvents ent, SpawnDescriptor data)
	{
		MachineNode3 particleRelevant = _relevantEntityList[data.descriptor];
		Vector3 pos;
		GameObject inst;
		Quaternion rot;
		bool isOnMyTeam = data.IsLocal;
		pos = data.Position;
		rot = data.Rotation;

		// Melee hits reuse the ship damage particle, and other hits use the environment impact
		// prefab. The Sound event plays either way.
		if (data.IsMelee)
		{
			inst = isOnMyTeam ? particleRelevant.Renderer.GetSecondaryObject() : particleRelevant.Renderer.GetPrimaryObject();
			var psu = UseShipHitDamageParticle(inst);
			psu.SetParticleEmissionPercent(data.TargetId / 100f);
			ShipParticlesAndAudio(psu.gameObject, pos, rot);
		}
		else
		{
			inst = particleRelevant.Sound.GetPrefab();
			ShipParticlesAndAudio(UseEnviroImpactParticle(inst), pos, rot);
		}

		PlayParticleAudioPrefab(particleRelevant.Sound.GetEventName(), pos, data.TargetId);
	}

	/// <summary>
	/// Shows the base damage effect with no sound, and local hits take the enemy variant.
	/// </summary>
	void OnStartHitProtoniumBase(HitEvents ent, SpawnDescriptor data)
	{
		MachineNode3 particleRelevant = _relevantEntityList[data.descriptor];

		bool isOnMyTeam = data.IsLocal;

		Vector3 pos = data.Position;
		Quaternion rot = data.Rotation;

		InventoryData3 basePrefabs = particleRelevant.Inventory;
		GameObject inst = isOnMyTeam ? basePrefabs.GetEnemyPrefab() : basePrefabs.GetPrefab();

		ShipParticlesAndAudio(UseProtoniumDamageParticle(inst), pos, rot);
	}

	/// <summary>
	/// Crystal hits show an effect but play no sound.
	/// </summary>
	void OnStartHitPowerCrystal(HitEvents ent, SpawnDescriptor data)
	{
		MachineNode3 particleRelevant = _relevantEntityList[data.descriptor];
		bool isOnMyTeam = data.IsLocal;
		GameObject inst = isOnMyTeam ? particleRelevant.Visual.GetSecondaryObject() : particleRelevant.Visual.GetPrimaryObject();

		ShipParticlesAndAudio(UseEqualizerHitParticle(inst), data.Position, data.Rotation);
	}

	void OnStartHitFusionShield(HitEvents ent, SpawnDescriptor data)
	{
		MachineNode3 particleRelevant = _relevantEntityList[data.descriptor];
		bool isOnMyTeam = data.IsLocal;
		Vector3 pos = data.Position;
		Quaternion rot = data.Rotation;

		// The shield effect and its audio event come from the machine's Health component.
		InventoryComponent shieldPrefabs = particleRelevant.Health;
		GameObject inst = isOnMyTeam ? shieldPrefabs.GetEnemyPrefab() : shieldPrefabs.GetPrefab();

		ShipParticlesAndAudio(UseFusionShieldParticle(inst), pos, rot);
		PlayParticleAudioPrefab(shieldPrefabs.GetAudioEvent(), data.Position, data.TargetId);
	}

	void ShipParticlesAndAudio(GameObject go, Vector3 pos, Quaternion rot)
	{
		// A null instance is skipped; otherwise it is activated and moved to the hit.
		if (go != null)
		{
			go.SetActive(true);
			go.transform.position = pos;
			go.transform.rotation = rot;
		}
	}

	void PlayParticleAudioPrefab(string eventName, Vector3 position, int iHealthPercent)
	{
		// Null or empty event names play nothing. Otherwise an emitter from pool key 1 is placed
		// at the hit, the event is posted on it, and a parameter is set from the percent.
		if (!string.IsNullOrEmpty(eventName))
		{
			var go = _pool.Use(1, _instantiateAudioBehaviour);
			go.SetActive(true);
			go.transform.position = position;
			EventManager.Instance.PostEvent(eventName, EventAction.PlaySound, null, go);
			OnStartHeatEnemyAudio(eventName, StringLookup.Lookup(1458820090), iHealthPercent, go);
		}
	}

	GameObject UseShipHitTeamParticle(GameObject go)
	{
		// Stores the prefab before Use so that a newly created instance clones it, since the pool
		// keys instances by prefab name. The other Use methods follow the same pattern.
		_shipHitTeamParticle = go;
		return _pool.Use(_shipHitTeamParticle.name, _instantiateShipHitTeamGO);
	}

	ParticleSystemUpdateBehaviour UseShipHitDamageParticle(GameObject go)
	{
		_shipHitDamageParticle = go;
		// Damage particles come from the separate ParticleSystemUpdatePool, which returns the
		// update behaviour rather than the GameObject.
		return _particlePool.Use(_shipHitDamageParticle.name, _instantiateShipHitDamagePSU);
	}

	GameObject UseEnviroImpactParticle(GameObject go)
	{
		_enviroImpactParticle = go;
		return _pool.Use(_enviroImpactParticle.name, _instantiateEnviroImpactGO);
	}

	GameObject UseShipHitSelfParticle(GameObject go)
	{
		_shipHitSelfParticle = go;
		return _pool.Use(_shipHitSelfParticle.name, _instantiateShipHitSelfGO);
	}

	GameObject UseProtoniumDamageParticle(GameObject go)
	{
		_protoniumDamageParticle = go;
		return _pool.Use(_protoniumDamageParticle.name, _instantiateProtoniumDamageGO);
	}

	GameObject UseFusionShieldParticle(GameObject go)
	{
		_fusionShieldParticle = go;
		return _pool.Use(_fusionShieldParticle.name, _instantiateFusionShieldGO);
	}

	GameObject UseEqualizerHitParticle(GameObject go)
	{
		_equalizerHitParticle = go;
		return _pool.Use(_equalizerHitParticle.name, _instantiateEqualizerHitGO);
	}

	GameObject InstantiateAudioBehaviourGO()
	{
		// The pool creates audio emitters itself, without a prefab.
		return _pool.AddRecycleOnDisableForAudio();
	}

	GameObject InstantiateEnviroImpactGO()
	{
		return _pool.AddRecycleOnDisableForParticlesGO(_enviroImpactParticle, true, true);
	}

	GameObject InstantiateShipHitTeamGO()
	{
		return _pool.AddRecycleOnDisableForParticlesGO(_shipHitTeamParticle, true, true);
	}

	ParticleSystemUpdateBehaviour InstantiateShipHitDamagePSU()
	{
		return InstantiateParticlePSU(_shipHitDamageParticle);
	}

	ParticleSystemUpdateBehaviour InstantiateParticlePSU(GameObject go)
	{
		// New instances start inactive and are bound back to the particle pool under the
		// instance's name.
		ParticleSystemUpdateBehaviour particle = _particlePool.InstantiateBehaviour(go);
		GameObject goParticle = particle.gameObject;
		goParticle.SetActive(false);
		particle.SetPool(_particlePool, goParticle.name);

		return particle;
	}

	GameObject InstantiateProtoniumDamageGO()
	{
		return _pool.AddRecycleOnDisableForParticlesGO(_protoniumDamageParticle, true, true);
	}

	GameObject InstantiateFusionShieldGO()
	{
		return _pool.AddRecycleOnDisableForParticlesGO(_fusionShieldParticle, true, true);
	}
}
