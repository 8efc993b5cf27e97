/*
 * Plays the effects of EMP stuns: the main stun beam and crack decal when a locator activates, a
 * glow floor under a locator, stun and recovery effects attached to a machine's rigidbody, and the
 * local camera-stun effect. Add wires each accepted node type's dispatchers to the handlers, and
 * Remove unwires them. All three machine handlers listen to one dispatcher and branch on the
 * stunned flag. Stun reports from the network arrive through the observer and take their prefabs
 * from the most recently added locator. Every pooled effect is built by InstantiateEffect from the
 * shared _currentPrefab field, so each handler sets that field before it calls the pool.
 */
using System;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

/// <summary>
/// This Engine plays the EMP stun, recovery, crack decal and glow floor effects for all teams
/// </summary>
sealed class EmpStunEffectsEngine : INodesEngine, IQueryableNodeEngine, IWaitForFrameworkDestruction
{
	[Inject]
	internal GameObjectPool EffectPool { private get; set; }

	[Inject]
	internal EmpMainBeamFactory StunEffectSpawner { private get; set; }

	[Inject]
	internal CrackDecalPool DecalSpawner { private get; set; }

	[Inject]
	internal TargetRegistryService MachineStunTracker { private get; set; }

	[Inject]
	internal TargetLockTracker TeamRelations { private get; set; }

	/// <summary>
	/// Set by the framework. Every handler reads it through GetNodesDB to look nodes up by id, and
	/// a handler does nothing when a lookup finds no node.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set { _nodesDB = value; }
	}

	public EmpStunEffectsEngine( StunnedMachineObserver stunnedMachineObserver )
	{
		_stunnedMachineObserver = stunnedMachineObserver;
		// From construction on, network stun reports go to OnNetworkMachineStunned;
		// OnFrameworkDestroyed removes that same handler.
		_stunnedMachineObserver.AddAction( new ObserverAction<MachineStunnedData>( OnNetworkMachineStunned ) );
		int qualityLevel = QualitySettings.GetQualityLevel();
		// The quality level name is read only once, here, and OnLocalMachineStunned compares it
		// later, so a quality change after construction is not seen by this engine.
		_qualityLevelName = QualitySettings.names[ qualityLevel ];
	}

	public void OnFrameworkDestroyed()
	{
		_stunnedMachineObserver.RemoveAction( new ObserverAction<MachineStunnedData>( OnNetworkMachineStunned ) );
	}

	#region node methods

	public Type[] AcceptedNodes()
	{
		return new[] { typeof( EmpLocatorNode ), typeof( PlacementNode ), typeof( StunnableNode ) };
	}

	public void Add( INode node )
	{
		if( node is EmpLocatorNode )
		{
			EmpLocatorNode empNode = node as EmpLocatorNode;
			empNode.stunActivationComponent.activateEmpStun.subscribers += OnStunActivated;
			empNode.effectsComponent.playGlowFloorEffect.subscribers += OnPlayGlowFloorEffect;
			// InitSystems runs for each locator that is added, and the last locator added becomes
			// the prefab source for OnNetworkMachineStunned.
			InitSystems( empNode );
			_empLocatorNode = empNode;
		}
		else if( node is PlacementNode )
		{
			PlacementNode placementNode = node as PlacementNode;
			_placementNode = placementNode;
		}
		else if( node is StunnableNode )
		{
			StunnableNode node2 = node as StunnableNode;
			// All three handlers share the machineStunned dispatcher: OnMachineStunned acts only
			// when stunned is true, OnMachineRecovered only when it is false, and
			// OnLocalMachineStunned acts in both cases.
			node2.stunComponent.machineStunned.subscribers += OnMachineStunned;
			node2.stunComponent.machineStunned.subscribers += OnMachineRecovered;
			node2.stunComponent.machineStunned.subscribers += OnLocalMachineStunned;
		}
	}

	public void Remove( INode node )
	{
		if( node is EmpLocatorNode )
		{
			EmpLocatorNode empNode = node as EmpLocatorNode;
			empNode.stunActivationComponent.activateEmpStun.subscribers -= OnStunActivated;
			empNode.effectsComponent.playGlowFloorEffect.subscribers -= OnPlayGlowFloorEffect;
		}
		else if( node is PlacementNode )
		{
			_placementNode = null;
		}
		else if( node is StunnableNode )
		{
			StunnableNode node2 = node as StunnableNode;
			node2.stunComponent.machineStunned.subscribers -= OnMachineStunned;
			node2.stunComponent.machineStunned.subscribers -= OnMachineRecovered;
			node2.stunComponent.machineStunned.subscribers -= OnLocalMachineStunned;
		}
	}

	#endregion

	IEngineNodeDB GetNodesDB()
	{
		return _nodesDB;
	}

	/// <summary>
	/// Initializes systems
	/// </summary>
	void InitSystems( EmpLocatorNode node )
	{
		GameObject machineStunEffectAlly, machineStunEffectEnemy, machineRecoverEffectAlly, machineRecoverEffectEnemy, glowFloorEffectAlly, glowFloorEffectEnemy;
		GameObject stunMainEffectAllyPrefab = node.effectsComponent.stunMainEffectAllyPrefab;
		GameObject stunMainEffectEnemyPrefab = node.effectsComponent.stunMainEffectEnemyPrefab;
		machineStunEffectAlly = node.effectsComponent.machineStunEffectAllyPrefab;
		machineStunEffectEnemy = node.effectsComponent.machineStunEffectEnemyPrefab;
		machineRecoverEffectAlly = node.effectsComponent.machineRecoverEffectAllyPrefab;
		machineRecoverEffectEnemy = node.effectsComponent.machineRecoverEffectEnemyPrefab;
		GameObject crackDecalAllyPrefab = node.effectsComponent.crackDecalAllyPrefab;
		GameObject crackDecalEnemyPrefab = node.effectsComponent.crackDecalEnemyPrefab;
		glowFloorEffectAlly = node.effectsComponent.glowFloorEffectAllyPrefab;
		glowFloorEffectEnemy = node.effectsComponent.glowFloorEffectEnemyPrefab;
		// The delegate is cached so the same instance goes to every Preallocate and Use call; it
		// builds whatever _currentPrefab holds at the moment the pool invokes it.
		_instantiationFunction = InstantiateEffect;

		StunEffectSpawner.Preallocate( stunMainEffectAllyPrefab, 1 );
		StunEffectSpawner.Preallocate( stunMainEffectEnemyPrefab, 1 );

		DecalSpawner.Preallocate( crackDecalAllyPrefab, 1 );
		DecalSpawner.Preallocate( crackDecalEnemyPrefab, 1 );

		// Each assignment to _currentPrefab must come before its Preallocate call, because the
		// pool builds instances through InstantiateEffect, which reads the field; the six calls
		// preallocate one instance each, keyed by prefab name.
		_currentPrefab = machineStunEffectAlly;
		EffectPool.Preallocate( machineStunEffectAlly.name, 1, _instantiationFunction );

		_currentPrefab = machineStunEffectEnemy;
		EffectPool.Preallocate( machineStunEffectEnemy.name, 1, _instantiationFunction );

		_currentPrefab = machineRecoverEffectAlly;
		EffectPool.Preallocate( machineRecoverEffectAlly.name, 1, _instantiationFunction );

		_currentPrefab = machineRecoverEffectEnemy;
		EffectPool.Preallocate( machineRecoverEffectEnemy.name, 1, _instantiationFunction );

		_currentPrefab = glowFloorEffectAlly;
		EffectPool.Preallocate( glowFloorEffectAlly.name, 1, _instantiationFunction );

		_currentPrefab = glowFloorEffectEnemy;
		EffectPool.Preallocate( glowFloorEffectEnemy.name, 1, _instantiationFunction );
	}

	/// <summary>
	/// Spawns the emp stun effect and its crack decal
	/// </summary>
	/// <param name="empStunEffect">the emp stun activation</param>
	/// <param name="empLocatorId">the locator id that the emp stun effect is spawned from</param>
	void OnStunActivated( IEmpStunActivationComponent empStunEffect, int empLocatorId )
	{
		EmpLocatorNode locatorNode;
		// The locator id comes with the event, and nothing is spawned if the node database has no
		// locator with that id.
		if( GetNodesDB().TryQueryNode( empLocatorId, out locatorNode ) )
		{
			GameObject stunDecal;
			IEmpLocatorEffectsComponent locatorEffects = locatorNode.effectsComponent;

			// The locator owner's team, not the victim's, picks the ally or enemy beam and decal.
			if( locatorNode.ownerComponent.isOnMyTeam )
			{
				_currentPrefab = locatorEffects.stunMainEffectAllyPrefab;
				stunDecal = locatorEffects.crackDecalAllyPrefab;
			}
			else
			{
				_currentPrefab = locatorEffects.stunMainEffectEnemyPrefab;
				stunDecal = locatorEffects.crackDecalEnemyPrefab;
			}

			Vector3 position = locatorNode.transformComponent.empLocatorTransform.position;
			Vector3 scale = locatorNode.transformComponent.empLocatorTransform.localScale;
			float stunDuration = locatorNode.stunDurationComponent.stunDuration;
			StunEffectSpawner.Spawn( _currentPrefab, position, stunDuration, scale );
			DecalSpawner.Use( stunDecal, position, scale, stunDuration );
		}
	}

	void OnPlayGlowFloorEffect( IEmpLocatorEffectsComponent locatorEffects, GlowFloorEffectData glowFloorEffectData )
	{
		GameObject glowFloorEffect;

		int locatorId = glowFloorEffectData.locatorId;
		Vector3 position = glowFloorEffectData.position;

		EmpLocatorNode locatorNode;
		if( GetNodesDB().TryQueryNode( locatorId, out locatorNode ) )
		{
			IEmpLocatorEffectsComponent locatorEffects2 = locatorNode.effectsComponent;

			if( locatorNode.ownerComponent.isOnMyTeam )
			{
				_currentPrefab = locatorEffects2.glowFloorEffectAllyPrefab;
			}
			else
			{
				_currentPrefab = locatorEffects2.glowFloorEffectEnemyPrefab;
			}

			// The glow is placed at the event's position rather than the locator's, but it takes
			// the locator's local scale, and it is activated only after it has been positioned.
			glowFloorEffect = EffectPool.Use( _currentPrefab.name, _instantiationFunction );
			glowFloorEffect.transform.position = position;
			glowFloorEffect.transform.localScale = locatorNode.transformComponent.empLocatorTransform.localScale;
			glowFloorEffect.SetActive( true );
		}
	}

	/// <summary>
	/// Spawns the machine stun effect
	/// </summary>
	/// <param name="machineStunEffect">the status of the machine stun</param>
	/// <param name="machineId">the machine node id</param>
	void OnMachineStunned( IMachineStunComponent machineStunEffect, int machineId )
	{
		// This dispatcher also fires on recovery, which OnMachineRecovered handles, so this
		// handler acts only while the machine is stunned.
		if( machineStunEffect.stunned )
		{
			EmpLocatorNode locatorHelper;
			// Prefabs come from the locator that caused the stun; if that locator or the machine
			// is no longer in the node database, no effect is shown.
			if( GetNodesDB().TryQueryNode( machineStunEffect.stunningEmpLocator, out locatorHelper ) )
			{
				StunnableNode machineNode;
				if( GetNodesDB().TryQueryNode( machineId, out machineNode ) )
				{
					// Machine effects are chosen by the machine owner's group relative to the
					// local player: the owner id is resolved through the registry and then
					// compared with the local group.
					int owningPlayerId = MachineStunTracker.GetOwnerId( TargetType.Player, machineId );
					bool isAlly = TeamRelations.IsSameGroupAsLocal( TargetType.Player, owningPlayerId );
					if( isAlly )
					{
						_currentPrefab = locatorHelper.effectsComponent.machineStunEffectAllyPrefab;
					}
					else
					{
						_currentPrefab = locatorHelper.effectsComponent.machineStunEffectEnemyPrefab;
					}

					// The pooled effect is parented to the machine's rigidbody transform and
					// placed at its centre of mass, so it moves with the machine; centerOfMass is
					// in the rigidbody's local space, which is why it is written to localPosition.
					GameObject go = EffectPool.Use( _currentPrefab.name, _instantiationFunction );
					go.transform.parent = machineNode.rigidbodyComponent.rb.transform;
					go.transform.localPosition = machineNode.rigidbodyComponent.rb.centerOfMass;
					go.SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// Spawns the machine recovery effect
	/// </summary>
	/// <param name="machineStunEffect">the status of the machine stun</param>
	/// <param name="machineId">the machine node id</param>
	void OnMachineRecovered( IMachineStunComponent machineStunEffect, int machineId )
	{
		if( !machineStunEffect.stunned )
		{
			EmpLocatorNode locatorHelper;
			if( GetNodesDB().TryQueryNode( machineStunEffect.stunningEmpLocator, out locatorHelper ) )
			{
				StunnableNode machineNode;
				if( GetNodesDB().TryQueryNode( machineId, out machineNode ) )
				{
					int owningPlayerId = MachineStunTracker.GetOwnerId( TargetType.Player, machineId );
					bool isAlly = TeamRelations.IsSameGroupAsLocal( TargetType.Player, owningPlayerId );
					if( isAlly )
					{
						_currentPrefab = locatorHelper.effectsComponent.machineRecoverEffectAllyPrefab;
					}
					else
					{
						_currentPrefab = locatorHelper.effectsComponent.machineRecoverEffectEnemyPrefab;
					}

					GameObject go = EffectPool.Use( _currentPrefab.name, _instantiationFunction );
					go.transform.parent = machineNode.rigidbodyComponent.rb.transform;
					go.transform.localPosition = machineNode.rigidbodyComponent.rb.centerOfMass;
					go.SetActive( true );
				}
			}
		}
	}

	/// <summary>
	/// Spawns the stun or recovery effect of a machine reported over the network
	/// </summary>
	/// <param name="data">the stunned machine data</param>
	void OnNetworkMachineStunned( ref MachineStunnedData data )
	{
		EntityNodeWithParts machineNode;
		// Network reports look the machine up as a node with parts, not as a StunnableNode, and
		// the effect attaches to the rigidbody of the primary part.
		if( GetNodesDB().TryQueryNode( data.machineId, out machineNode ) )
		{
			EmpLocatorNode locatorNode = _empLocatorNode;
			int owningPlayerId = MachineStunTracker.GetOwnerId( TargetType.Player, data.machineId );
			bool isAlly = TeamRelations.IsSameGroupAsLocal( TargetType.Player, owningPlayerId );
			// There are four cases: not stunned picks a recover prefab and stunned picks a stun
			// prefab, each in its ally or enemy form by the owner's group.
			if( !data.isStunned )
			{
				if( isAlly )
				{
					_currentPrefab = locatorNode.effectsComponent.machineRecoverEffectAllyPrefab;
				}
				else
				{
					_currentPrefab = locatorNode.effectsComponent.machineRecoverEffectEnemyPrefab;
				}
			}
			else if( isAlly )
			{
				_currentPrefab = locatorNode.effectsComponent.machineStunEffectAllyPrefab;
			}
			else
			{
				_currentPrefab = locatorNode.effectsComponent.machineStunEffectEnemyPrefab;
			}

			GameObject go = EffectPool.Use( _currentPrefab.name, _instantiationFunction );
			go.transform.parent = machineNode.primaryPart.rb.transform;
			go.transform.localPosition = machineNode.primaryPart.rb.centerOfMass;
			go.SetActive( true );
		}
	}

	/// <summary>
	/// Switches the machine camera stunned effect
	/// </summary>
	/// <param name="machineStunEffect">the machine stun effect</param>
	/// <param name="machineId">the machine node id</param>
	void OnLocalMachineStunned( IMachineStunComponent machineStunEffect, int machineId )
	{
		StunnableNode machineNode;
		if( GetNodesDB().TryQueryNode( machineId, out machineNode ) )
		{
			// The camera effect applies only to the machine the local player owns, and only when
			// the current quality level name matches none of three looked-up names.
			bool isLocalMachine = machineNode.ownerComponent.IsLocal();
			if( isLocalMachine && _qualityLevelName != StringLookup.Lookup( 1458817887 ) && _qualityLevelName != StringLookup.Lookup( 1458817869 ) && _qualityLevelName != StringLookup.Lookup( 1458731271 ) )
			{
				//turn on or off the stun effect scripts
				_placementNode.effectsSettings.enableEffectsScripts = machineStunEffect.stunned;
				// Both values follow the stun flag, so one call turns the effect scripts and the
				// camera stun sound on when stunned and off on recovery.
				_placementNode.effectsSettings.cameraStunSoundObject.SetActive( machineStunEffect.stunned );
			}
		}
	}

	GameObject InstantiateEffect()
	{
		// Builds from _currentPrefab as it is when the pool calls this, so the caller must set the
		// field first or the instance would come from another prefab under the requested name.
		return GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO( EffectPool, _currentPrefab, true, true );
	}

	IEngineNodeDB _nodesDB;
	/// <summary>
	/// Shared by every handler and by InstantiateEffect; it only has meaning between a handler
	/// setting it and the pool call that follows.
	/// </summary>
	GameObject _currentPrefab;
	Func<GameObject> _instantiationFunction;
	EmpLocatorNode _empLocatorNode;
	PlacementNode _placementNode;
	string _qualityLevelName;

	/// <summary>
	/// Stunned Machine Observer
	/// </summary>
	StunnedMachineObserver _stunnedMachineObserver;
}
