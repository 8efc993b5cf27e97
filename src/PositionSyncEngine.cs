/*
 * Turns position-changed events from PlayerNode11 nodes into spawned projectiles. Add subscribes
 * to each node's event, indexes the node by ID and preallocates the enemy or friendly projectile
 * prefab. When the event fires, the ID is looked up and a projectile is spawned through the
 * injected ProjectileSpawner2. The ID is then sent on four owner dispatchers, and for the local
 * player a HUD value goes out on the energy channel.
 */
using System;
using System.Collections.Generic;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;

internal sealed class PositionSyncEngine : INodesEngine, INodeEngine, IEngine
{
	[Inject]
	internal ProjectileSpawner2 MotionSolver
	{
		get
		{
			return this.motionSolver;
		}
		private set
		{
			this.motionSolver = value;
		}
	}

	public PositionSyncEngine(EnergyChannel channel)
	{
		this.energyChannel = channel;
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(PlayerNode11)
		};
	}

	public void Add(INode node)
	{
		PlayerNode11 playerNode = (PlayerNode11)node;
		playerNode.Spawn.PositionChanged().subscribers += new Action<FireSource, int>(this.OnProjectileFired);
		// Dictionary.Add throws on a duplicate ID, so a node must be removed before another with
		// the same ID is added.
		this.nodes.Add(playerNode.ID, playerNode);
		this.MotionSolver.PreallocateProjectiles(playerNode.AiControl.IsEnemy() ? playerNode.Fuel.GetEnemyProjectilePrefab() : playerNode.Fuel.GetFriendlyProjectilePrefab(), playerNode.Physics.itemDescriptor.itemCategory);
	}

	public void Remove(INode node)
	{
		PlayerNode11 playerNode = (PlayerNode11)node;
		// Delegate removal matches by target and method, so this new delegate detaches the one
		// added in Add.
		playerNode.Spawn.PositionChanged().subscribers -= new Action<FireSource, int>(this.OnProjectileFired);
		this.nodes.Remove(playerNode.ID);
	}

	private void OnProjectileFired(FireSource source, int id)
	{
		PlayerNode11 playerNode;
		// IDs with no registered node, such as events arriving after Remove, are ignored.
		if (this.nodes.TryGetValue(id, out playerNode))
		{
			Vector3 position = WeaponAimUtility.GetTransformPosition(playerNode.Lights);
			Vector3 direction = source.GetPosition();
			this.MotionSolver.SpawnProjectile(playerNode, ref position, ref direction);
			playerNode.Owner.GetFirstIntDispatcher().Dispatch(ref id);
			playerNode.Owner.GetSecondIntDispatcher().Dispatch(ref id);
			playerNode.Owner.GetThirdIntDispatcher().Dispatch(ref id);
			playerNode.Owner.GetFourthIntDispatcher().Dispatch(ref id);
			if (playerNode.AiControl.IsLocalPlayer())
			{
				float value = playerNode.Hud.GetValue();
				this.energyChannel.Dispatch(ref value);
			}
		}
	}

	private ProjectileSpawner2 motionSolver;

	private EnergyChannel energyChannel;

	private Dictionary<int, PlayerNode11> nodes = new Dictionary<int, PlayerNode11>();
}
