/*
 * Copies per-item movement and carry limits from a config dictionary onto each player node as it
 * is added. OnDependenciesInjected requests the config once. Nodes added before the answer arrives
 * are held in pendingNodes. OnConfigLoaded stores the dictionary and replays the held nodes
 * through Add, which then finds carryConfigs set and applies the config.
 */
using System.Collections.Generic;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class CarrySpeedEngine : SingleNodeEngine<PlayerNode6>, IInitialize
{
	protected IDictionary<int, LayoutMetrics> carryConfigs;

	private List<PlayerNode6> pendingNodes = new List<PlayerNode6>();

	[Inject]
	internal IServiceRequestFactory ServiceRequestFactory { private get; set; }

	public void OnDependenciesInjected()
	{
		ConfigRequest request = ServiceRequestFactory.Create<ConfigRequest>();
		request.SetAnswer(new ServiceAnswer<ConfigAnswer>(OnConfigLoaded)).Execute();
	}

	protected override void Add(PlayerNode6 node)
	{
		int itemKey = ItemKeys.ToItemKey(node.ItemHolder.itemDescriptor);
		// carryConfigs is set only when the config answer arrives, so a node added before then
		// waits for it.
		if (carryConfigs == null)
		{
			pendingNodes.Add(node);
			return;
		}
		// The dictionary indexer throws when the item key has no entry, so this needs a config for
		// every item a node can hold.
		LayoutMetrics config = carryConfigs[itemKey];
		ApplyConfig(node, config);
	}

	protected override void Remove(PlayerNode6 node)
	{
		// Dropping a queued node here stops OnConfigLoaded from configuring a node that has
		// already left; nodes that were already configured keep their values.
		pendingNodes.Remove(node);
	}

	private void ApplyConfig(PlayerNode6 node, LayoutMetrics config)
	{
		node.CameraData.horizontalMaxSpeed = config.GetLeft();
		node.CameraData.verticalMaxSpeed = config.GetTop();
		node.CameraData.speedBoost = config.GetRight();
		node.CameraData.minRequiredItems = config.GetColumns();
		node.CameraData.minRequiredItemsModifier = config.GetSpacing();
		node.Visual.maxCarryMass = config.GetBottom();
	}

	private void OnConfigLoaded(ConfigAnswer answer)
	{
		carryConfigs = answer.GetItems();
		for (int i = 0; i < pendingNodes.Count; i++)
		{
			// carryConfigs is now set, so each replayed node goes straight to ApplyConfig instead
			// of being queued again.
			Add(pendingNodes[i]);
		}
		// Cleared after the loop, since Add no longer appends to the list once the config is
		// present.
		pendingNodes.Clear();
	}
}
