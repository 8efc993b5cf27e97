/*
 * Counts protect-team-mate hits on AI bots and sends them through the network dispatcher. Each
 * added bot gets a LookupTable in the base Tables and a bonus component, both keyed by player id.
 * RecordAttack stores, for each attacker, the id it last hit and when. A confirmed unobstructed
 * hit on a bot counts the attacker's cube types if the hit comes within 10 s of that bot's last
 * attack on someone else. An aiming hit sends at once; otherwise the table is scheduled when its
 * scale is negative. Hit subscription is made on injection and removed on framework destruction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RCNetwork.Events;
using Simulation.SinglePlayer;
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;

internal sealed class ProtectTeamMateBonusEngine : DelayedEventEngine, IInitialize, IWaitForFrameworkDestruction, ITickable, ITickableBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HitRegistrar eventBus;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher networkSender;

	/// <summary>
	/// Holds the id from the last PlayerTargetNode added. Removing that node does not clear it.
	/// </summary>
	private int playerTargetId;

	private Dictionary<int, IProtectTeamMateBonusComponent> bonusComponents = new Dictionary<int, IProtectTeamMateBonusComponent>();

	/// <summary>
	/// One blob is reused for every send and refilled before each dispatch.
	/// </summary>
	private CounterTableBlob counters = new CounterTableBlob();

	[Inject]
	public HitRegistrar EventBus
	{
		private get
		{
			return eventBus;
		}
		set
		{
			eventBus = value;
		}
	}

	[Inject]
	public INetworkCommandDispatcher NetworkSender
	{
		private get
		{
			return networkSender;
		}
		set
		{
			networkSender = value;
		}
	}

	void IInitialize.OnDependenciesInjected()
	{
		EventBus.AddHitConfirmed(OnHitConfirmed);
		Subscribe();
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		EventBus.RemoveHitConfirmed(OnHitConfirmed);
		Unsubscribe();
	}

	public override Type[] AcceptedNodes()
	{
		return new Type[2]
		{
			typeof(PlayerTargetNode),
			typeof(AIAgentDataComponentsNode)
		};
	}

	public override void Add(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aIAgentDataComponentsNode = node as AIAgentDataComponentsNode;
			// Tables start with scale -1, which OnHitConfirmed reads as the signal to schedule; a
			// bot id added twice throws from bonusComponents.Add.
			Tables.Add(aIAgentDataComponentsNode.aiBotIdData.playerId, new LookupTable(aIAgentDataComponentsNode.protectTeamMateBonusComponent.cachedcubes, -1f));
			bonusComponents.Add(aIAgentDataComponentsNode.aiBotIdData.playerId, aIAgentDataComponentsNode.protectTeamMateBonusComponent);
		}
		else if (node is PlayerTargetNode)
		{
			playerTargetId = (node as PlayerTargetNode).playerTargetGameObjectComponent.playerId;
		}
	}

	public override void Remove(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aIAgentDataComponentsNode = node as AIAgentDataComponentsNode;
			// The pending table and the bonus component are both dropped on removal.
			Tables.Remove(aIAgentDataComponentsNode.aiBotIdData.playerId);
			bonusComponents.Remove(aIAgentDataComponentsNode.aiBotIdData.playerId);
		}
	}

	protected override void ProcessBatch(Dictionary<int, Dictionary<uint, uint>> cubesWithScore)
	{
		// The dictionary passed in is cleared after sending, so the caller's table starts empty
		// again.
		counters.SetCounters(cubesWithScore);
		NetworkSender.DispatchCommandOne(NetworkEvent.ProtectTeamMateBonusRequest, counters);
		cubesWithScore.Clear();
	}

	private void OnHitConfirmed(TargetingContext results)
	{
		if (!results.isObstructed)
		{
			// The target must be a registered bot; a hit on any other id throws
			// KeyNotFoundException.
			LookupTable table = Tables[results.targetId];
			Dictionary<int, Dictionary<uint, uint>> dictionary = table.GetTable();
			IProtectTeamMateBonusComponent protectTeamMateBonusComponent = bonusComponents[results.targetId];
			// Only hits from someone other than the one this bot attacked count, and only within
			// 10 s of that attack.
			if (protectTeamMateBonusComponent.attackedPlayerId != results.sourceId && (DateTime.UtcNow - protectTeamMateBonusComponent.timestamp).TotalSeconds < 10.0)
			{
				CountCubeTypes(results.sourceId, results.hitCandidates, dictionary);
			}
			// An aiming hit sends the counts now and cancels the scheduled batch. Setting the
			// timestamp to MinValue makes UtcNow minus it far over 10 s, which closes the window
			// until the bot attacks again.
			if (results.isAiming)
			{
				ProcessBatch(dictionary);
				Cancel(table);
				bonusComponents[results.targetId].timestamp = DateTime.MinValue;
			}
			else if (table.GetScale() < 0f)
			{
				Schedule(table);
			}
		}
		// Runs for obstructed hits too, and only after the target's window has been checked.
		RecordAttack(results.sourceId, results.targetId);
	}

	private void RecordAttack(int attackerId, int targetId)
	{
		// The player target's own attacks are not recorded. Any other attacker must be in
		// bonusComponents; its record keeps the id it attacked.
		if (attackerId != playerTargetId)
		{
			IProtectTeamMateBonusComponent protectTeamMateBonusComponent = bonusComponents[attackerId];
			protectTeamMateBonusComponent.attackedPlayerId = targetId;
			protectTeamMateBonusComponent.timestamp = DateTime.UtcNow;
		}
	}
}
