/*
 * Answers respawn requests by picking a free spawn point for the player's team and dispatching a
 * FreeRespawnPoint network event with that point's position, rotation and team. The node framework
 * feeds it AI agents, spawn point sources and the player target through Add and Remove, and those
 * lists drive both the choice of source and the free-space test.
 */
using System;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;

internal sealed class RespawnEngine : INodesEngine, IWaitForFrameworkDestruction
{
	public RespawnEngine(SimpleObserver respawnObserver)
	{
		this.respawnObserver = respawnObserver;
		this.respawnObserver.AddAction(new Action(this.OnRespawnRequested));
	}

	[Inject]
	public INetworkEventDispatcher EventSender
	{
		get
		{
			return this.eventSender;
		}
		set
		{
			this.eventSender = value;
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.respawnObserver.RemoveAction(new Action(this.OnRespawnRequested));
	}

	Type[] INodesEngine.AcceptedNodes()
	{
		return new Type[]
		{
			typeof(Simulation.SinglePlayer.AIAgentDataComponentsNode),
			typeof(PlayerTargetNode),
			typeof(TargetNode2)
		};
	}

	/// <summary>
	/// Routes each accepted node by type. A later PlayerTargetNode replaces the earlier one.
	/// </summary>
	public void Add(INode node)
	{
		if (node is Simulation.SinglePlayer.AIAgentDataComponentsNode)
		{
			this.aiAgents.Add(node as Simulation.SinglePlayer.AIAgentDataComponentsNode);
		}
		else if (node is TargetNode2)
		{
			this.spawnPointNodes.Add(node as TargetNode2);
		}
		else if (node is PlayerTargetNode)
		{
			this.playerTarget = (node as PlayerTargetNode);
		}
	}

	/// <summary>
	/// UnorderedRemove can reorder spawnPointNodes, which changes which source FindSpawnPoints
	/// returns first when several share a type.
	/// </summary>
	public void Remove(INode node)
	{
		if (node is Simulation.SinglePlayer.AIAgentDataComponentsNode)
		{
			this.aiAgents.UnorderedRemove(node as Simulation.SinglePlayer.AIAgentDataComponentsNode);
		}
		else if (node is TargetNode2)
		{
			this.spawnPointNodes.UnorderedRemove(node as TargetNode2);
		}
		else if (node is PlayerTargetNode)
		{
			this.playerTarget = null;
		}
	}

	private void OnRespawnRequested()
	{
		// Team 0 maps to Team0Start, and every other team id maps to Team1Start.
		SpawnPoints.SpawnPointsType spawnPointsType = SpawnPoints.SpawnPointsType.Team0Start;
		int teamId = this.playerTarget.playerTargetGameObjectComponent.teamId;
		if (teamId == 0)
		{
			spawnPointsType = SpawnPoints.SpawnPointsType.Team0Start;
		}
		else
		{
			spawnPointsType = SpawnPoints.SpawnPointsType.Team1Start;
		}
		ISpawnPointSource spawnPoints = this.FindSpawnPoints(spawnPointsType);
		SpawningPoint spawningPoint = this.PickSpawningPoint(spawnPoints);
		PositionSyncData value = new PositionSyncData(spawningPoint.transform.position, spawningPoint.transform.rotation, teamId);
		this.EventSender.DispatchIntEvent(RCNetwork.Events.NetworkEvent.FreeRespawnPoint, teamId, value);
	}

	/// <summary>
	/// Returns the first source whose type matches, or null when none does.
	/// </summary>
	private ISpawnPointSource FindSpawnPoints(SpawnPoints.SpawnPointsType spawnPointsType)
	{
		for (int i = 0; i < this.spawnPointNodes.Count; i++)
		{
			ISpawnPointSource target = this.spawnPointNodes[i].target;
			if (target.GetSpawnPointsType() == spawnPointsType)
			{
				return target;
			}
		}
		return null;
	}

	/// <summary>
	/// Starts at a random index and walks every point once, wrapping around. For example, with 4
	/// points and a start of 2, it checks 2, 3, 0, 1. If none is free, it falls back to point 0.
	/// </summary>
	private SpawningPoint PickSpawningPoint(ISpawnPointSource spawnPoints)
	{
		int startIndex = this.random.Next(0, spawnPoints.GetSpawningPoints().Length);
		for (int i = 0; i < spawnPoints.GetSpawningPoints().Length; i++)
		{
			int index = (startIndex + i) % spawnPoints.GetSpawningPoints().Length;
			SpawningPoint spawningPoint = spawnPoints.GetSpawningPoints()[index];
			if (this.IsSpawningPointFree(spawningPoint))
			{
				return spawningPoint;
			}
		}
		return spawnPoints.GetSpawningPoints()[0];
	}

	/// <summary>
	/// A point is free only when every AI agent and the player's rigid body center of mass lie at
	/// least sqrt(50), about 7.07 units, away.
	/// </summary>
	private bool IsSpawningPointFree(SpawningPoint spawningPoint)
	{
		UnityEngine.Vector3 position = spawningPoint.transform.position;
		for (int i = 0; i < this.aiAgents.Count; i++)
		{
			UnityEngine.Vector3 agentPosition = this.aiAgents[i].aiMovementData.position;
			// The code compares squared distances, so 50 here is the square of the roughly
			// 7.07-unit radius.
			if (UnityEngine.Vector3.SqrMagnitude(agentPosition - position) < 50f)
			{
				return false;
			}
		}
		UnityEngine.Vector3 worldCenterOfMass = this.playerTarget.playerTargetGameObjectComponent.rigidBody.worldCenterOfMass;
		return UnityEngine.Vector3.SqrMagnitude(worldCenterOfMass - position) >= 50f;
	}

	private INetworkEventDispatcher eventSender;

	private PlayerTargetNode playerTarget;

	private FasterList<Simulation.SinglePlayer.AIAgentDataComponentsNode> aiAgents = new FasterList<Simulation.SinglePlayer.AIAgentDataComponentsNode>();

	private FasterList<TargetNode2> spawnPointNodes = new FasterList<TargetNode2>();

	private SimpleObserver respawnObserver;

	/// <summary>
	/// The seed is the millisecond part of the current time, a value from 0 to 999.
	/// </summary>
	private Random random = new Random(DateTime.UtcNow.Millisecond);
}
