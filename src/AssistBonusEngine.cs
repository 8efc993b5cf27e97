/*
 * Tallies the damage that each source deals to AI bots and, when an aiming hit is confirmed, sends
 * the ids of other sources whose share of the bot's total health exceeds 10% as an assist bonus
 * request. Bots come in through Add and leave through Remove, and a PlayerTargetNode sets the
 * local player id. Total-health updates that arrive before a bot's node is added wait in
 * pendingTotalHealth and are applied in Add. The hit and health listeners are registered once
 * dependencies are injected and are removed when the framework is destroyed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using RCNetwork.Events;
using Simulation.SinglePlayer;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;

internal sealed class AssistBonusEngine : INodesEngine, IInitialize, IWaitForFrameworkDestruction, INodeEngine, IEngine
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HitRegistrar playerHealthEvents;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HealthTracker bonusDamageEvents;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher networkSender;

	private int localPlayerId;

	/// <summary>
	/// Keyed by bot playerId; Add uses Dictionary.Add, so adding the same id twice throws
	/// ArgumentException.
	/// </summary>
	private Dictionary<int, IAssistBonusComponent> assistComponents = new Dictionary<int, IAssistBonusComponent>();

	/// <summary>
	/// Holds totals reported for bots whose node is not added yet; each entry is consumed by Add.
	/// </summary>
	private Dictionary<int, int> pendingTotalHealth = new Dictionary<int, int>();

	[Inject]
	public HitRegistrar PlayerHealthEvents
	{
		private get
		{
			return playerHealthEvents;
		}
		set
		{
			playerHealthEvents = value;
		}
	}

	[Inject]
	public HealthTracker BonusDamageEvents
	{
		private get
		{
			return bonusDamageEvents;
		}
		set
		{
			bonusDamageEvents = value;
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

	public AssistBonusEngine()
	{
	}

	void IInitialize.OnDependenciesInjected()
	{
		this.PlayerHealthEvents.AddHitConfirmed(new Action<TargetingContext>(this.OnHitConfirmed));
		this.BonusDamageEvents.AddProgressListener(new Action<int, int>(this.OnTotalHealthChanged));
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.PlayerHealthEvents.RemoveHitConfirmed(new Action<TargetingContext>(this.OnHitConfirmed));
		this.BonusDamageEvents.RemoveProgressListener(new Action<int, int>(this.OnTotalHealthChanged));
	}

	Type[] INodesEngine.AcceptedNodes()
	{
		return new Type[]
		{
			typeof(AIAgentDataComponentsNode),
			typeof(PlayerTargetNode)
		};
	}

	public void Add(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aiagentDataComponentsNode = node as AIAgentDataComponentsNode;
			if (this.pendingTotalHealth.ContainsKey(aiagentDataComponentsNode.aiBotIdData.playerId))
			{
				// The early total is applied and then dropped, so this map only keeps ids of bots
				// that are still missing.
				aiagentDataComponentsNode.assistBonusComponent.myTotalHealth = this.pendingTotalHealth[aiagentDataComponentsNode.aiBotIdData.playerId];
				this.pendingTotalHealth.Remove(aiagentDataComponentsNode.aiBotIdData.playerId);
			}
			this.assistComponents.Add(aiagentDataComponentsNode.aiBotIdData.playerId, aiagentDataComponentsNode.assistBonusComponent);
		}
		else if (node is PlayerTargetNode)
		{
			// Only one local id is kept; a later PlayerTargetNode overwrites it.
			this.localPlayerId = (node as PlayerTargetNode).playerTargetGameObjectComponent.playerId;
		}
	}

	public void Remove(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aiagentDataComponentsNode = node as AIAgentDataComponentsNode;
			this.assistComponents.Remove(aiagentDataComponentsNode.aiBotIdData.playerId);
		}
	}

	private void OnTotalHealthChanged(int playerId, int totalHealth)
	{
		// Totals reported for the local player are ignored.
		if (playerId != this.localPlayerId)
		{
			IAssistBonusComponent iassistBonusComponent;
			if (this.assistComponents.TryGetValue(playerId, out iassistBonusComponent))
			{
				iassistBonusComponent.myTotalHealth = totalHealth;
			}
			else
			{
				// Overwrites any earlier pending value, so the latest total wins.
				this.pendingTotalHealth[playerId] = totalHealth;
			}
		}
	}

	private void OnHitConfirmed(TargetingContext context)
	{
		if (context.targetId == this.localPlayerId)
		{
			return;
		}
		// The target must be a registered bot, or the indexer throws KeyNotFoundException. Damage
		// from both hit candidates and ignored hits counts toward the source.
		this.AccumulateDamage(context.sourceId, context.hitCandidates, this.assistComponents[context.targetId].cachedData);
		this.AccumulateDamage(context.sourceId, context.ignoredHits, this.assistComponents[context.targetId].cachedData);
		if (context.isAiming)
		{
			// The aiming source is removed first so it never lists itself. After sending, the
			// tally is cleared, so the next count for this target starts from zero.
			this.assistComponents[context.targetId].cachedData.Remove(context.sourceId);
			this.SendAssistBonus(this.assistComponents[context.targetId]);
			this.assistComponents[context.targetId].cachedData.Clear();
		}
	}

	private void AccumulateDamage(int sourceId, FasterList<CubeEntity> hits, Dictionary<int, int> damageBySource)
	{
		// Sums leftOverDmg over every hit cube; an empty list adds 0 but still creates the
		// source's entry.
		int num = 0;
		for (int i = 0; i < hits.Count; i++)
		{
			num += hits[i].leftOverDmg;
		}
		if (!damageBySource.ContainsKey(sourceId))
		{
			damageBySource[sourceId] = 0;
		}
		damageBySource[sourceId] += num;
	}

	private void SendAssistBonus(IAssistBonusComponent component)
	{
		List<int> list = new List<int>();
		foreach (KeyValuePair<int, int> keyValuePair in component.cachedData)
		{
			// With a total of 1000, 150 damage gives 0.15 and qualifies, while exactly 100 gives
			// 0.1 and does not. With a total of 0, any damage gives infinity and qualifies, but 0
			// damage gives NaN and does not.
			if ((float)keyValuePair.Value / (float)component.myTotalHealth > 0.1f)
			{
				list.Add(keyValuePair.Key);
			}
		}
		if (list.Count > 0)
		{
			// Nothing is sent unless at least one source qualifies.
			this.NetworkSender.DispatchCommandOne(NetworkEvent.AssistBonusRequest, new IntListSerializer(list));
		}
	}
}
