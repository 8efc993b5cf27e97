/*
 * Engine that tracks ModuleLink nodes by ID and subscribes to each node's Spawn.PositionChanged
 * event while the node is registered. When that event fires for a known entity id, it spawns a
 * projectile from the node's Lights position toward the source's position. It then dispatches the
 * id through the owner's four int dispatchers in order, and for the local player sends the HUD
 * value on the EnergyChannel. Add and Remove must be paired so the subscription and the dictionary
 * entry are dropped together.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using UnityEngine;

internal sealed class TransformSyncEngine : INodesEngine, INodeEngine, IEngine
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ProjectileSpawner2 projectileSpawner;

	private EnergyChannel energyChannel;

	private Dictionary<int, ModuleLink> nodes = new Dictionary<int, ModuleLink>();

	public TransformSyncEngine(EnergyChannel energyChannel)
	{
		this.energyChannel = energyChannel;
	}

	[InjectAttribute]
	internal ProjectileSpawner2 NodesEngine
	{
		get
		{
			return this.projectileSpawner;
		}
		private set
		{
			this.projectileSpawner = value;
		}
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(ModuleLink)
		};
	}

	public void Add(INode obj)
	{
		// AcceptedNodes declares ModuleLink as the only accepted type; any other node makes this
		// cast null.
		ModuleLink projectile = obj as ModuleLink;
		projectile.Spawn.PositionChanged().subscribers += this.OnCollision;
		// Dictionary.Add throws ArgumentException if a node with the same ID is already
		// registered, and by then the subscription above has already been made.
		this.nodes.Add(projectile.ID, projectile);
	}

	public void Remove(INode obj)
	{
		ModuleLink projectile = obj as ModuleLink;
		projectile.Spawn.PositionChanged().subscribers -= this.OnCollision;
		this.nodes.Remove(projectile.ID);
	}

	private void OnCollision(FireSource unityCollision, int entityId)
	{
		ModuleLink node;
		// Events for ids not registered here are ignored.
		if (this.nodes.TryGetValue(entityId, out node))
		{
			Vector3 a = WeaponAimUtility.GetTransformPosition(node.Lights);
			Vector3 b = unityCollision.GetPosition();
			// The positions are locals passed by ref, so the spawner works on these copies, not on
			// the node's transform.
			this.NodesEngine.SpawnProjectile(node, ref a, ref b);
			node.Owner.GetFirstIntDispatcher().Dispatch(ref entityId);
			node.Owner.GetSecondIntDispatcher().Dispatch(ref entityId);
			node.Owner.GetThirdIntDispatcher().Dispatch(ref entityId);
			node.Owner.GetFourthIntDispatcher().Dispatch(ref entityId);
			if (node.AiControl.IsLocalPlayer())
			{
				float time = node.Hud.GetValue();
				this.energyChannel.Dispatch(ref time);
			}
		}
	}
}
