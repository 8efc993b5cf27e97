/*
 * Keeps each AI agent's equipped-weapon category in step with inventory item-removed events.
 * OnDependenciesInjected subscribes OnItemRemoved, and OnFrameworkDestroyed unsubscribes it. If
 * the agent's node is already in the node database when an event arrives, the removed item's
 * category is written straight onto that node. Otherwise the category is parked in
 * pendingCategories; Add applies it once the node appears, and Remove discards it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Simulation.SinglePlayer;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;

internal sealed class AIWeaponCategoryEngine : IQueryableNodeEngine, INodesEngine, IInitialize, IWaitForFrameworkDestruction, INodeEngine, IEngine
{
	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(AIAgentDataComponentsNode)
		};
	}

	public void Add(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aiagentDataComponentsNode = node as AIAgentDataComponentsNode;
			// A category parked before the node existed is applied here, but the entry stays in
			// the dictionary until the node is removed.
			if (this.pendingCategories.ContainsKey(aiagentDataComponentsNode.ID))
			{
				aiagentDataComponentsNode.aiEquippedWeaponComponent.itemCategory = this.pendingCategories[aiagentDataComponentsNode.ID];
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aiagentDataComponentsNode = node as AIAgentDataComponentsNode;
			// Dictionary.Remove does nothing when no category was parked for this ID.
			this.pendingCategories.Remove(aiagentDataComponentsNode.ID);
		}
	}

	[Inject]
	internal InventoryEvents NodeDatabaseInjected
	{
		private get
		{
			return this.inventoryEvents;
		}
		set
		{
			this.inventoryEvents = value;
		}
	}

	public IEngineNodeDB nodesDB
	{
		set
		{
			this.engineNodesDB = value;
		}
	}

	public IEngineNodeDB GetNodesDB()
	{
		return this.engineNodesDB;
	}

	public void OnDependenciesInjected()
	{
		this.NodeDatabaseInjected.SubscribeItemRemoved(new Action<int, ItemDescriptor>(this.OnItemRemoved));
	}

	public void OnFrameworkDestroyed()
	{
		this.NodeDatabaseInjected.UnsubscribeItemRemoved(new Action<int, ItemDescriptor>(this.OnItemRemoved));
	}

	private void OnItemRemoved(int agentId, ItemDescriptor item)
	{
		AIAgentDataComponentsNode aiagentDataComponentsNode;
		if (this.GetNodesDB().TryQueryNode<AIAgentDataComponentsNode>(agentId, out aiagentDataComponentsNode))
		{
			aiagentDataComponentsNode.aiEquippedWeaponComponent.itemCategory = item.itemCategory;
		}
		else
		{
			// Indexer assignment overwrites, so only the most recent category per agent is kept.
			this.pendingCategories[agentId] = item.itemCategory;
		}
	}

	private IEngineNodeDB engineNodesDB;

	private Dictionary<int, ItemCategory> pendingCategories = new Dictionary<int, ItemCategory>();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private InventoryEvents inventoryEvents;
}
