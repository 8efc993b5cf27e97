/*
 * Tracks which item descriptors the local player has enabled parts for. It raises an event when a
 * descriptor's first part becomes enabled or its last part is disabled. Add and Remove keep a node
 * lookup and an ItemCountRegistry in step with the local player's nodes and subscribe to each
 * node's enabled flag. OnPartEnabledChanged turns flag changes into registry updates and
 * dispatches. Nodes whose stats are not the local player's are ignored.
 */
using Svelto.ECS;
using Svelto.ECS.Internal;
using System;
using System.Collections.Generic;
using Svelto.IoC;

sealed class ItemEnableEngine : INodesEngine, INodeEngine
{
	[Inject]
	internal TargetLockTracker Context
	{
		private get { return _context; }
		set { _context = value; }
	}

	public ItemEnableEngine(ItemObservable itemDisabledObservable, ItemDescriptorObservable itemEnabledObservable)
	{
		_itemDisabledObservable = itemDisabledObservable;
		_itemEnabledObservable = itemEnabledObservable;
	}

	public Type[] AcceptedNodes()
	{
		return new[] { typeof(PlayerNode7) };
	}

	public void Add(INode obj)
	{
		PlayerNode7 node = obj as PlayerNode7;
		if (node.stats.IsLocalPlayer())
		{
			_itemCounts.Register(node.owner.itemDescriptor, node.ID, node);
			_nodes.Add(node.ID, node);

			node.model.isPartEnabled.NotifyOnValueSet(OnPartEnabledChanged);
			// Applies the current enabled state immediately instead of waiting for the next
			// change.
			OnPartEnabledChanged(node.ID, node.model.enabled);
		}
	}

	public void Remove(INode obj)
	{
		PlayerNode7 node = obj as PlayerNode7;
		if (node.stats.IsLocalPlayer())
		{
			_itemCounts.Unregister(node.owner.itemDescriptor, node.ID);
			_nodes.Remove(node.ID);

			node.model.isPartEnabled.StopNotify(OnPartEnabledChanged);
		}
	}

	private void OnPartEnabledChanged(int entityId, bool enabled)
	{
		// Throws if the entity was never added; the subscription ends in Remove, so changes after
		// removal are not delivered.
		PlayerNode7 node = _nodes[entityId];
		if (node.stats.IsLocalPlayer())
		{
			ItemDescriptor itemDescriptor = node.owner.itemDescriptor;
			if (enabled)
			{
				// Dispatch happens only on the transition: a count of 1 means this descriptor just
				// gained its first registered part, and 0 means its last one went away.
				if (_itemCounts.Register(itemDescriptor, entityId, node) == 1)
				{
					_itemEnabledObservable.Dispatch(ref itemDescriptor);
				}
			}
			else if (_itemCounts.Unregister(itemDescriptor, entityId) == 0)
			{
				_itemDisabledObservable.Dispatch(ref itemDescriptor);
			}
		}
	}

	TargetLockTracker _context;
	ItemObservable _itemDisabledObservable;
	ItemDescriptorObservable _itemEnabledObservable;
	ItemCountRegistry _itemCounts = new ItemCountRegistry();
	Dictionary<int, PlayerNode7> _nodes = new Dictionary<int, PlayerNode7>();
}
