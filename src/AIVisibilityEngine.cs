/*
 * Maintains line-of-sight state between AI agents on opposing teams, and toward the human player,
 * using physics ray sweeps. Add pairs each new agent with every tracked agent on a different team,
 * and gives each of the two a BotVisibilityInfo entry for the other. Remove undoes those entries.
 * PhysicsTick spreads the cost by testing one foe per agent per tick and keeps each agent's
 * visibleTargets list current. It tests the human player only while that list is empty. Both sweep
 * checks share one hitState, which OnDependenciesInjected fills, so injection must finish before
 * the first tick.
 */
using System;
using System.Diagnostics;
using Simulation.SinglePlayer;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class AIVisibilityEngine : INodesEngine, IPhysicallyTickable, IInitialize
{
	[Inject]
	public WeaponTargetMap PlayerService
	{
		get
		{
			return this.playerService;
		}
		set
		{
			this.playerService = value;
		}
	}

	[Inject]
	public AiTeamService ObstacleService
	{
		get
		{
			return this.obstacleService;
		}
		set
		{
			this.obstacleService = value;
		}
	}

	[Inject]
	public TargetLockTracker HumanTargetService
	{
		get
		{
			return this.humanTargetService;
		}
		set
		{
			this.humanTargetService = value;
		}
	}

	[Inject]
	public TargetRegistryService TargetingService
	{
		get
		{
			return this.targetingService;
		}
		set
		{
			this.targetingService = value;
		}
	}

	[Inject]
	public MachineLoader MovementService
	{
		get
		{
			return this.movementService;
		}
		set
		{
			this.movementService = value;
		}
	}

	/// <summary>
	/// Only AIAgentDataComponentsNode instances are routed to Add and Remove.
	/// </summary>
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(AIAgentDataComponentsNode)
		};
	}

	public void Add(INode a)
	{
		if (a is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aiagentDataComponentsNode = a as AIAgentDataComponentsNode;
			// Same-team agents get no entries, so an agent tracks only foes. The new agent joins
			// the list after this loop, so it is never paired with itself.
			for (int i = 0; i < this.agents.Count; i++)
			{
				if (this.agents[i].aiBotIdData.teamId != aiagentDataComponentsNode.aiBotIdData.teamId)
				{
					this.agents[i].agentBehaviorTreeComponent.aiFoesVisibilityStates.Add(new global::Simulation.SinglePlayer.Visibility.BotVisibilityInfo(aiagentDataComponentsNode));
					aiagentDataComponentsNode.agentBehaviorTreeComponent.aiFoesVisibilityStates.Add(new global::Simulation.SinglePlayer.Visibility.BotVisibilityInfo(this.agents[i]));
				}
			}
			this.agents.Add(aiagentDataComponentsNode);
		}
	}

	public void Remove(INode a)
	{
		if (a is AIAgentDataComponentsNode)
		{
			this.RemoveAgent(a as AIAgentDataComponentsNode);
		}
	}

	/// <summary>
	/// The agent leaves the list first, so the loop below never touches its own lists. For each
	/// remaining agent, its entry and any visibleTargets reference are dropped. The unordered
	/// removals do not keep list order, so a foe's index in aiFoesVisibilityStates can change.
	/// </summary>
	private void RemoveAgent(AIAgentDataComponentsNode a)
	{
		this.agents.UnorderedRemove(a);
		for (int i = 0; i < this.agents.Count; i++)
		{
			this.RemoveVisibilityInfo(this.agents[i].agentBehaviorTreeComponent.aiFoesVisibilityStates, a);
			this.agents[i].agentBehaviorTreeComponent.visibleTargets.UnorderedRemove(a);
		}
	}

	/// <summary>
	/// Removes only the first entry whose agent ID matches, then stops.
	/// </summary>
	private void RemoveVisibilityInfo(FasterList<global::Simulation.SinglePlayer.Visibility.BotVisibilityInfo> a, AIAgentDataComponentsNode b)
	{
		for (int i = 0; i < a.Count; i++)
		{
			if (a[i].agentData.ID == b.ID)
			{
				a.UnorderedRemoveAt(i);
				return;
			}
		}
	}

	/// <summary>
	/// Each call advances every agent's nextAgentToUpdateVisibility cursor by one. With three foes
	/// an agent tests foes 0, 1, 2, 0 on successive ticks, so each foe is re-tested every third
	/// tick. visibleTargets changes only when the entry's isVisible flag flips, so a foe is never
	/// added twice.
	/// </summary>
	public void PhysicsTick(float smartDeltaTime)
	{
		int j;
		for (int i = 0; i < this.agents.Count; i = j + 1)
		{
			AIAgentDataComponentsNode aiagentDataComponentsNode = this.agents[i];
			int nextAgentToUpdateVisibility = aiagentDataComponentsNode.agentBehaviorTreeComponent.nextAgentToUpdateVisibility;
			// A removal can leave the cursor past the end. The test is then skipped, and the wrap
			// below resets the cursor.
			if (nextAgentToUpdateVisibility < aiagentDataComponentsNode.agentBehaviorTreeComponent.aiFoesVisibilityStates.Count)
			{
				global::Simulation.SinglePlayer.Visibility.BotVisibilityInfo botVisibilityInfo = aiagentDataComponentsNode.agentBehaviorTreeComponent.aiFoesVisibilityStates[nextAgentToUpdateVisibility];
				if (this.CanSeeAgent(aiagentDataComponentsNode, botVisibilityInfo.agentData))
				{
					if (!botVisibilityInfo.isVisible)
					{
						botVisibilityInfo.isVisible = true;
						aiagentDataComponentsNode.agentBehaviorTreeComponent.visibleTargets.Add(botVisibilityInfo.agentData);
					}
				}
				else if (botVisibilityInfo.isVisible)
				{
					botVisibilityInfo.isVisible = false;
					aiagentDataComponentsNode.agentBehaviorTreeComponent.visibleTargets.UnorderedRemove(botVisibilityInfo.agentData);
				}
			}
			nextAgentToUpdateVisibility++;
			// With no foes the count is zero, so the cursor returns to 0 on every tick.
			if (nextAgentToUpdateVisibility >= aiagentDataComponentsNode.agentBehaviorTreeComponent.aiFoesVisibilityStates.Count)
			{
				nextAgentToUpdateVisibility = 0;
			}
			aiagentDataComponentsNode.agentBehaviorTreeComponent.nextAgentToUpdateVisibility = nextAgentToUpdateVisibility;
			// The human is ray-tested only when no foe is visible and the human is on another
			// team. Otherwise isHumanPlayerVisible keeps its last value.
			if (aiagentDataComponentsNode.agentBehaviorTreeComponent.visibleTargets.Count == 0 && aiagentDataComponentsNode.agentBehaviorTreeComponent.humanPlayerTargetComponent.teamId != aiagentDataComponentsNode.aiBotIdData.teamId)
			{
				if (this.CanSeeHumanPlayer(aiagentDataComponentsNode, aiagentDataComponentsNode.agentBehaviorTreeComponent.humanPlayerTargetComponent))
				{
					aiagentDataComponentsNode.agentBehaviorTreeComponent.isHumanPlayerVisible = true;
				}
				else
				{
					aiagentDataComponentsNode.agentBehaviorTreeComponent.isHumanPlayerVisible = false;
				}
			}
			j = i;
		}
	}

	/// <summary>
	/// Copies the injected services and fixed settings into the shared hitState. gof is set per
	/// call in the checks below.
	/// </summary>
	public void OnDependenciesInjected()
	{
		this.hitState.god = this.PlayerService;
		this.hitState.goa = this.ObstacleService;
		this.hitState.goc = this.TargetingService;
		this.hitState.gob = this.HumanTargetService;
		this.hitState.gog = true;
		this.hitState.goe = HitSweep.gnk;
	}

	/// <summary>
	/// The sweep starts horizontalRadius along the direction from a's camera pivot to b's position
	/// and has float.MaxValue length. The result is true only for a Player hit whose owner, looked
	/// up through hitState.goc, equals b's playeId. If the two points coincide, Normalize gives a
	/// zero direction.
	/// </summary>
	private bool CanSeeAgent(AIAgentDataComponentsNode a, AIAgentDataComponentsNode b)
	{
		bool result = false;
		float horizontalRadius = a.aiMovementData.horizontalRadius;
		this.hitState.gof = a.aiBotIdData.playerId;
		TargetTrackingData hitData = new TargetTrackingData();
		HitSweep.RayData ray = new HitSweep.RayData();
		ray.gnx = a.aiMovementData.cameraPivotTransform.position;
		Vector3 normalized = b.aiMovementData.position - ray.gnx;
		normalized.Normalize();
		ray.gnz = horizontalRadius;
		ray.gny = normalized;
		HitSweep.RayData sweepRay = new HitSweep.RayData();
		sweepRay.gnx = ray.gnx + ray.gny * horizontalRadius;
		sweepRay.gny = ray.gny;
		sweepRay.gnz = 3.40282347E+38f;
		if (HitSweep.gnt(ref sweepRay, ref this.hitState, ref hitData) && hitData.TargetKind == global::Simulation.Hardware.Weapons.TargetType.Player)
		{
			int num = this.hitState.goc.GetOwnerId(global::Simulation.Hardware.Weapons.TargetType.Player, hitData.TargetId);
			if (num == b.aiMovementData.playeId)
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Same sweep as CanSeeAgent, aimed at the human's rigid-body centre of mass and compared with
	/// b.playerId.
	/// </summary>
	private bool CanSeeHumanPlayer(AIAgentDataComponentsNode a, IPlayerTargetGameObjectComponent b)
	{
		bool result = false;
		float horizontalRadius = a.aiMovementData.horizontalRadius;
		TargetTrackingData hitData = new TargetTrackingData();
		this.hitState.gof = a.aiBotIdData.playerId;
		HitSweep.RayData ray = new HitSweep.RayData();
		ray.gnx = a.aiMovementData.cameraPivotTransform.position;
		Vector3 normalized = b.rigidBody.worldCenterOfMass - ray.gnx;
		normalized.Normalize();
		ray.gnz = horizontalRadius;
		ray.gny = normalized;
		HitSweep.RayData sweepRay = new HitSweep.RayData();
		sweepRay.gnx = ray.gnx + ray.gny * horizontalRadius;
		sweepRay.gny = ray.gny;
		sweepRay.gnz = 3.40282347E+38f;
		if (HitSweep.gnt(ref sweepRay, ref this.hitState, ref hitData) && hitData.TargetKind == global::Simulation.Hardware.Weapons.TargetType.Player)
		{
			int num = this.hitState.goc.GetOwnerId(global::Simulation.Hardware.Weapons.TargetType.Player, hitData.TargetId);
			if (num == b.playerId)
			{
				result = true;
			}
		}
		return result;
	}

	private readonly FasterList<AIAgentDataComponentsNode> agents = new FasterList<AIAgentDataComponentsNode>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WeaponTargetMap playerService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private AiTeamService obstacleService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker humanTargetService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetRegistryService targetingService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private MachineLoader movementService;

	private HitSweep.HitState hitState;
}
