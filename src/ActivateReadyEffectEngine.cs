/*
 * Mirrors each player's activate-ready-effect value into that player's inventory effectActive
 * flag: Add subscribes to value changes, Remove unsubscribes, and the handler finds the node by
 * player id.
 */
using System;
using Svelto.ECS;




internal sealed class ActivateReadyEffectEngine : SingleNodeEngine<InventoryNode2>, IQueryableNodeEngine, IEngine
{
	protected override void Add(InventoryNode2 node)
	{
		node.Inventory.activateReadyEffect.NotifyOnValueSet(new Action<int, bool>(this.OnEffectSet));
	}

	protected override void Remove(InventoryNode2 node)
	{
		node.Inventory.activateReadyEffect.StopNotify(new Action<int, bool>(this.OnEffectSet));
	}

	private void OnEffectSet(int playerId, bool value)
	{
		InventoryNode2 node;
		// An id with no matching node is ignored; nodesDB must be set before any notification
		// arrives.
		if (this.GetNodesDB().TryQueryNode<InventoryNode2>(playerId, out node))
		{
			node.Inventory.effectActive = value;
		}
	}

	private IEngineNodeDB GetNodesDB()
	{
		return this.nodesDB;
	}

	public IEngineNodeDB nodesDB { set; private get; }
}
