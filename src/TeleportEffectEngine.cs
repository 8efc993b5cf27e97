/*
 * Plays pooled particle effects for teleporting machines and hides the machine while it travels.
 * When an EntityNode6 is added, the engine subscribes to its teleport events, asks the pool to
 * preallocate start, end, trail and glow effects for its ally or enemy side, and caches the
 * machine's renderers and weapon trails by machine id. A teleport start, from the node's event or
 * from a blinked message for a matching player, spawns the start effect, hides the machine and
 * attaches trail and glow effects; an end spawns the end effect and shows the machine again.
 */
using System;
using System.Diagnostics;
using Svelto.Command;
using Svelto.ECS.Internal;
using System.Collections.Generic;
using Svelto.Ticker.Legacy;
using Svelto.IoC;
using Svelto.ECS;
using Svelto.Observer.InterNamespace;
using Svelto.DataStructures;
using Simulation;
using UnityEngine;
using Object = UnityEngine.Object;

internal sealed class TeleportEffectEngine : INodesEngine, IQueryableNodeEngine, INodeEngine, IEngine
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameObjectPool pool;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MachineLoader effectFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEngineNodeDB nodesDb;

	private float teleportTime;

	/// <summary>
	/// Read by the three factory delegates when the pool calls them, so it must be set to the
	/// prefab of the pool call in progress, or they build an object from a different prefab.
	/// </summary>
	private GameObject currentEffectPrefab;

	private Func<GameObject> createEffect;

	private Func<GameObject> createTrailEffect;

	private Func<GameObject> createGlowEffect;

	private NetworkPlayerBlinkedObserver blinkedObserver;

	/// <summary>
	/// Both caches are keyed by machine id and filled once per id in Add; SetMachineVisible indexes
	/// them directly, so an id never added throws.
	/// </summary>
	private Dictionary<int, Xft.XWeaponTrail[]> weaponTrails = new Dictionary<int, Xft.XWeaponTrail[]>();

	private Dictionary<int, FasterList<Renderer>> machineRenderers = new Dictionary<int, FasterList<Renderer>>();

	public TeleportEffectEngine(NetworkPlayerBlinkedObserver observer)
	{
		blinkedObserver = observer;
		blinkedObserver.AddAction(OnPlayerBlinked);
		createEffect = delegate
		{
			GameObject effect = GameObjectPoolExtensions.AddRecycleOnDisableForParticlesGO(Pool, currentEffectPrefab, true, true);
			effect.name = currentEffectPrefab.name;
			return effect;
		};
		createTrailEffect = delegate
		{
			// The trail gets teleportTime plus one second, where the glow below gets teleportTime
			// itself.
			GameObject effect = GameObjectPoolExtensions.AddRecycleOnDisableForLoopParticles(Pool, currentEffectPrefab, teleportTime + 1f, true, true);
			effect.name = currentEffectPrefab.name;
			return effect;
		};
		createGlowEffect = delegate
		{
			GameObject effect = GameObjectPoolExtensions.AddRecycleOnDisableForLoopParticles(Pool, currentEffectPrefab, teleportTime, true, true);
			effect.name = currentEffectPrefab.name;
			return effect;
		};
	}

	[Inject]
	internal GameObjectPool Pool
	{
		private get
		{
			return pool;
		}

		set
		{
			pool = value;
		}
	}

	[Inject]
	internal MachineLoader EffectFactory
	{
		private get
		{
			return effectFactory;
		}

		set
		{
			effectFactory = value;
		}
	}

	private IEngineNodeDB GetNodesDB()
	{
		return nodesDb;
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			nodesDb = value;
		}
	}

	Type[] Svelto.ECS.Internal.INodesEngine.AcceptedNodes()
	{
		return new[]
		{
			typeof(EntityNode6),
			typeof(ExtraDataNode)
		};
	}

	public void Add(INode node)
	{
		if (node is EntityNode6)
		{
			EntityNode6 entityNode = node as EntityNode6;
			entityNode.viewData.teleportStarted.subscribers += OnTeleportStarted;
			entityNode.viewData.teleportEnded.subscribers += OnTeleportEnded;
			// teleportTime is a single shared field, so it holds the value from the most recently
			// added node and applies to factory calls made after that.
			teleportTime = entityNode.configData.teleportTime;
			PreallocateEffects(entityNode);
			int machineId = entityNode.stateData.GetMachineId();
			// Parts are cached only for the first node with a given machine id; later nodes with
			// that id reuse the entry.
			if (!machineRenderers.ContainsKey(machineId))
			{
				CacheMachineParts(machineId, entityNode.movementData.rb);
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is EntityNode6)
		{
			EntityNode6 entityNode = node as EntityNode6;
			entityNode.viewData.teleportStarted.subscribers -= OnTeleportStarted;
			entityNode.viewData.teleportEnded.subscribers -= OnTeleportEnded;
		}
	}

	private void PreallocateEffects(EntityNode6 node)
	{
		GameObject startEffect;
		GameObject endEffect;
		GameObject trailEffect;
		GameObject glowEffect;
		if (!node.stateData.IsEnemy())
		{
			startEffect = node.machineData.teleportStartEffectAlly;
			endEffect = node.machineData.teleportEndEffectAlly;
			trailEffect = node.machineData.teleportTrailEffectAlly;
			glowEffect = node.machineData.teleportGlowingCenterEffectAlly;
		}
		else
		{
			startEffect = node.machineData.teleportStartEffectEnemy;
			endEffect = node.machineData.teleportEndEffectEnemy;
			trailEffect = node.machineData.teleportTrailEffectEnemy;
			glowEffect = node.machineData.teleportGlowingCenterEffectEnemy;
		}

		currentEffectPrefab = startEffect;
		Pool.Preallocate(startEffect.name, 1, createEffect);
		currentEffectPrefab = endEffect;
		Pool.Preallocate(endEffect.name, 1, createEffect);
		currentEffectPrefab = glowEffect;
		Pool.Preallocate(glowEffect.name, 1, createGlowEffect);
		currentEffectPrefab = trailEffect;
		Pool.Preallocate(trailEffect.name, 1, createTrailEffect);
	}

	private void CacheMachineParts(int machineId, global::UnityEngine.Rigidbody rigidbody)
	{
		WeaponSessionData machine = EffectFactory.GetMachine(machineId);
		machineRenderers.Add(machineId, machine.Meshes);
		// Trails are found on the rigidbody's GameObject and its children at add time; trails
		// added later are not in the cache.
		Xft.XWeaponTrail[] trails = rigidbody.gameObject.GetComponentsInChildren<Xft.XWeaponTrail>();
		weaponTrails.Add(machineId, trails);
	}

	private void OnTeleportStarted(ArenaSettings settings, int entityId)
	{
		PlayStartEffect(entityId);
		PlayTravelEffects(entityId);
	}

	private void OnTeleportEnded(ArenaSettings settings, int entityId)
	{
		PlayEndEffect(entityId);
	}

	private void PlayEndEffect(int entityId)
	{
		EntityNode6 node;
		// An entity id not found in the node database skips both the effect and the visibility
		// change.
		if (GetNodesDB().TryQueryNode<EntityNode6>(entityId, out node))
		{
			GameObject effectPrefab;
			if (node.stateData.IsEnemy())
			{
				effectPrefab = node.machineData.teleportEndEffectEnemy;
			}
			else
			{
				effectPrefab = node.machineData.teleportEndEffectAlly;
			}

			SpawnEffect(node, effectPrefab, false);
			SetMachineVisible(node.stateData.GetMachineId(), true);
		}
	}

	private void PlayTravelEffects(int entityId)
	{
		EntityNode6 node;
		if (GetNodesDB().TryQueryNode<EntityNode6>(entityId, out node))
		{
			GameObject glowEffect;
			GameObject trailEffect;
			if (node.stateData.IsEnemy())
			{
				trailEffect = node.machineData.teleportTrailEffectEnemy;
				glowEffect = node.machineData.teleportGlowingCenterEffectEnemy;
			}
			else
			{
				trailEffect = node.machineData.teleportTrailEffectAlly;
				glowEffect = node.machineData.teleportGlowingCenterEffectAlly;
			}

			SpawnEffect(node, trailEffect, true);
			SpawnEffect(node, glowEffect, true);
		}
	}

	private void PlayStartEffect(int entityId)
	{
		EntityNode6 node;
		if (GetNodesDB().TryQueryNode<EntityNode6>(entityId, out node))
		{
			GameObject effectPrefab;
			if (node.stateData.IsEnemy())
			{
				effectPrefab = node.machineData.teleportStartEffectEnemy;
			}
			else
			{
				effectPrefab = node.machineData.teleportStartEffectAlly;
			}

			SpawnEffect(node, effectPrefab, false);
			// The machine is hidden after the start effect spawns; PlayEndEffect shows it again.
			SetMachineVisible(node.stateData.GetMachineId(), false);
		}
	}

	private void SpawnEffect(EntityNode6 node, GameObject effectPrefab, bool attachToMachine)
	{
		Rigidbody rigidbody = node.movementData.rb;
		currentEffectPrefab = effectPrefab;
		GameObject effect = Pool.Use(effectPrefab.name, createEffect);
		// Start and end effects are placed at the world centre of mass and left in world space,
		// while trail and glow are parented to the machine at its local centre of mass so they
		// move with it.
		if (!attachToMachine)
		{
			effect.transform.position = rigidbody.worldCenterOfMass;
		}
		else
		{
			effect.transform.parent = ((Component)rigidbody).transform;
			effect.transform.localPosition = rigidbody.centerOfMass;
		}

		effect.SetActive(true);
	}

	private void SetMachineVisible(int machineId, bool visible)
	{
		FasterList<Renderer> renderers = machineRenderers[machineId];
		for (int i = 0; i < renderers.Count; i++)
		{
			renderers[i].enabled = visible;
		}

		Xft.XWeaponTrail[] trails = weaponTrails[machineId];
		for (int j = 0; j < trails.Length; j++)
		{
			trails[j].enabled = visible;
		}
	}

	private void OnPlayerBlinked(ref NetworkPlayerBlinkedData data)
	{
		// Takes the first node whose player id matches the message; if none matches, the message
		// is ignored.
		FasterReadOnlyListCast<INode, EntityNode6> nodes = GetNodesDB().QueryNodes<EntityNode6>();
		EntityNode6 playerNode = null;
		for (int i = 0; i < nodes.Count; i++)
		{
			if (nodes[i].stateData.GetPlayerId() == data.playerId)
			{
				playerNode = nodes[i];
				break;
			}
		}

		if (playerNode == null)
		{
			return;
		}

		if (data.teleportStarted)
		{
			// playerNode is set here, since a missing node returns above.
			PlayStartEffect(playerNode.ID);
			PlayTravelEffects(playerNode.ID);
		}
		else
		{
			PlayEndEffect(playerNode.ID);
		}
	}
}
