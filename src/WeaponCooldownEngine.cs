/*
 * Runs weapon cooldowns per player in an ECS. Each VisualNode, one per weapon part, joins an
 * ItemTracker kept per player id. The tracker's per-item maps hold the part nodes, the count of
 * enabled parts, the remaining cooldown, the current cooldown duration and a CooldownState2. Fire
 * and alpha observers call TryStartCooldown, which checks the selected item, its enabled parts,
 * readiness and power, then adds the duration to the remaining time. LateTick counts remaining
 * times down, reports finished cooldowns, updates the HUD for active trackers and recomputes
 * durations. Durations come from the weapon timing, the group fire period for the enabled count,
 * the state's kkx value and chaingun spin.
 */
using System;
using System.Collections.Generic;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class WeaponCooldownEngine : IInitialize, IWaitForFrameworkDestruction, ILateTickable, INodesEngine, IQueryableNodeEngine, ITickableBase, INodeEngine, IEngine
{
	private IEngineNodeDB _nodesDB;
	private readonly IntObservable6 _cooldownStartedObservable;
	private readonly EmptyAmmoDispatcher _emptyAmmoDispatcher;
	private IHeatSource _heatSource;
	/// <summary>
	/// Next times, in seconds since level load, at which empty-ammo and not-enough-power feedback
	/// may repeat; each is pushed 0.2 s ahead after use.
	/// </summary>
	private float _nextCooldownFeedbackTime;
	private float _nextNotEnoughPowerTime;
	private readonly FireObserver _fireObserver;
	private readonly IntObserverAlpha _alphaObserver;
	private readonly ItemUsageDispatcher _cooldownFinishedDispatcher;
	/// <summary>
	/// Keyed by node ID. Used to resolve part-enabled and progress callbacks, to find a replacement
	/// representative node, and to tell whether a player still has nodes.
	/// </summary>
	private readonly Dictionary<int, VisualNode> _nodesById = new Dictionary<int, VisualNode>(200);
	private readonly Dictionary<int, ItemTracker> _trackersByPlayer = new Dictionary<int, ItemTracker>(24);
	/// <summary>
	/// One representative node per item. Its Timing and Health set the cooldown and power cost for
	/// every player holding that item.
	/// </summary>
	private readonly Dictionary<ItemDescriptor, VisualNode> _nodesByItem = new Dictionary<ItemDescriptor, VisualNode>(5);
	/// <summary>
	/// Lets the power-failure sound play once per shortage. A later successful power check sets it
	/// again.
	/// </summary>
	private bool _canPlayNotEnoughPowerSound = true;

	public WeaponCooldownEngine(IntObservable6 cooldownStartedObservable, EmptyAmmoDispatcher emptyAmmoDispatcher, FireObserver fireObserver, IntObserverAlpha alphaObserver, ItemUsageDispatcher cooldownFinishedDispatcher)
	{
		this._cooldownStartedObservable = cooldownStartedObservable;
		this._emptyAmmoDispatcher = emptyAmmoDispatcher;
		this._fireObserver = fireObserver;
		this._alphaObserver = alphaObserver;
		this._cooldownFinishedDispatcher = cooldownFinishedDispatcher;
		// The observers are hooked here and released in OnFrameworkDestroyed. The item-added
		// subscription waits for OnDependenciesInjected because ItemEvents is injected after
		// construction.
		this._fireObserver.AddAction(new ObserverAction<int>(this.OnFire));
		this._alphaObserver.AddAction(new ObserverAction<int>(this.OnAlphaFire));
	}

	[Inject]
	internal InventoryEvents ItemEvents { get; set; }

	[Inject]
	internal WeaponOrderHud ItemInventoryAccess { get; set; }

	void IInitialize.OnDependenciesInjected()
	{
		this.ItemEvents.SubscribeItemAdded(new Action<int, ItemDescriptor>(this.OnItemAdded));
	}

	/// <summary>
	/// For each tracker, in order: count cooldowns down, update the HUD if active, then decay the
	/// selected item's kkw. When kkw reaches zero, kkx is cleared too; for example kkw 0.3 with a
	/// 0.5 s frame gives -0.2, which becomes 0 and resets kkx. Durations are recomputed every frame
	/// for any tracker whose selected item has a cooldown state.
	/// </summary>
	public void LateTick(float deltaSec)
	{
		using (Dictionary<int, ItemTracker>.Enumerator enumerator = this._trackersByPlayer.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ItemTracker tracker = enumerator.Current.Value;
				this.UpdateCooldowns(tracker, deltaSec);
				if (tracker.IsActive())
				{
					this.RefreshHudTimes(tracker);
				}
				if (tracker.GetSelectedItem() != null && tracker.cooldownByItem.ContainsKey(tracker.GetSelectedItem()))
				{
					int playerId = enumerator.Current.Key;
					CooldownState2 state = tracker.cooldownByItem[tracker.GetSelectedItem()];
					if (state.kkw > 0f)
					{
						state.kkw -= deltaSec;
						if (state.kkw <= 0f)
						{
							state.kkw = 0f;
							state.kkx = 0f;
						}
					}
					this.RefreshCooldownDurations(tracker, playerId);
				}
			}
		}
	}

	/// <summary>
	/// Only one item counts down per frame. That is the selected item if it still has time left;
	/// otherwise it is the first item in countByItem with time left. For example, selected at 0 and
	/// another item at 1.2 means the other item drops.
	/// </summary>
	private void UpdateCooldowns(ItemTracker tracker, float deltaSec)
	{
		ItemDescriptor itemDescriptor = tracker.GetSelectedItem();
		if (itemDescriptor == null || !this.UpdateCooldownForItem(tracker, itemDescriptor, deltaSec))
		{
			foreach (ItemDescriptor otherItem in tracker.countByItem.Keys)
			{
				if (this.UpdateCooldownForItem(tracker, otherItem, deltaSec))
				{
					break;
				}
			}
		}
	}

	/// <summary>
	/// Returns true only when the item had positive time left. The finished dispatch fires on the
	/// frame the time crosses zero. The value may go below zero, for example 0.01 minus a 0.016
	/// frame gives -0.006. TryStartCooldown later adds the duration to this, giving 0.494 for a 0.5
	/// duration, so the overshoot carries into the next cooldown.
	/// </summary>
	private bool UpdateCooldownForItem(ItemTracker tracker, ItemDescriptor itemDescriptor, float deltaSec)
	{
		float remaining;
		if (tracker.rateByItem.TryGetValue(itemDescriptor, out remaining) && remaining > 0f)
		{
			bool finished = false;
			float previous = remaining;
			remaining -= deltaSec;
			if (previous > 0f && remaining <= 0f)
			{
				finished = true;
			}
			tracker.rateByItem[itemDescriptor] = remaining;
			if (finished)
			{
				this._cooldownFinishedDispatcher.Dispatch(ref itemDescriptor);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Sends every item's remaining time to the HUD, including values at or below zero.
	/// </summary>
	private void RefreshHudTimes(ItemTracker tracker)
	{
		foreach (KeyValuePair<ItemDescriptor, float> keyValuePair in tracker.rateByItem)
		{
			ItemDescriptor itemDescriptor = keyValuePair.Key;
			float remaining = keyValuePair.Value;
			this.ItemInventoryAccess.SetTimeForItem(itemDescriptor, remaining);
		}
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(VisualNode),
			typeof(EngineNode2),
			typeof(ItemNode21)
		};
	}

	/// <summary>
	/// For a VisualNode, the first node of an item for a player adds the item to that tracker.
	/// Players driven by AI also get that item selected at once.
	/// </summary>
	public void Add(INode obj)
	{
		if (obj is VisualNode)
		{
			VisualNode node = obj as VisualNode;
			this._nodesById.Add(node.ID, node);
			ItemTracker tracker = this.GetOrCreateTracker(node.Controller);
			ItemDescriptor itemDescriptor = node.ItemHolder.itemDescriptor;
			if (tracker.entriesByItem.ContainsKey(itemDescriptor))
			{
				tracker.entriesByItem[itemDescriptor].Add(node);
			}
			else
			{
				tracker.AddItem(itemDescriptor);
				tracker.entriesByItem[itemDescriptor].Add(node);
				if (node.Controller.IsAiDriven())
				{
					tracker.SelectItem(itemDescriptor);
				}
			}
			// Only one node per item is kept here, the first seen while it remains, and its timing
			// drives the cooldown for every player holding that item.
			if (!this._nodesByItem.ContainsKey(itemDescriptor))
			{
				this._nodesByItem.Add(itemDescriptor, node);
			}
			node.Ammo.isPartEnabled.NotifyOnValueSet(new Action<int, bool>(this.OnPartEnabledChanged));
			// Applying the current state at once makes countByItem count enabled parts. An enabled
			// part adds 1, while a disabled part subtracts 1 with a floor of 0. This needs the
			// node already in _nodesById and a countByItem entry for the item.
			this.OnPartEnabledChanged(node.ID, node.Ammo.enabled);
			node.Timing.timingsLoaded.subscribers += new Action<IWeaponTiming, ItemDescriptor>(this.OnTimingsLoaded);
		}
		else if (obj is EngineNode2)
		{
			this._heatSource = (obj as EngineNode2).HeatSource;
		}
		else if (obj is ItemNode21)
		{
			ItemNode21 itemNode = obj as ItemNode21;
			itemNode.progressTracker.GetProgressDispatcher().subscribers += new Action<IProgressTracker, int>(this.OnProgressChanged);
		}
	}

	public void Remove(INode obj)
	{
		if (obj is VisualNode)
		{
			VisualNode node = obj as VisualNode;
			node.Ammo.isPartEnabled.StopNotify(new Action<int, bool>(this.OnPartEnabledChanged));
			node.Timing.timingsLoaded.subscribers -= new Action<IWeaponTiming, ItemDescriptor>(this.OnTimingsLoaded);
			ItemDescriptor itemDescriptor = node.ItemHolder.itemDescriptor;
			int playerId = node.Controller.GetPlayerId();
			this._nodesById.Remove(node.ID);
			VisualNode itemNode;
			// If the removed node was the representative, the first remaining node with an equal
			// descriptor takes over, whichever player owns it.
			if (this._nodesByItem.TryGetValue(itemDescriptor, out itemNode) && itemNode == node)
			{
				this._nodesByItem.Remove(itemDescriptor);
				foreach (VisualNode other in this._nodesById.Values)
				{
					if (other.ItemHolder.itemDescriptor.Equals(itemDescriptor))
					{
						this._nodesByItem.Add(itemDescriptor, other);
						break;
					}
				}
			}
			ItemTracker tracker = null;
			if (this._trackersByPlayer.TryGetValue(playerId, out tracker))
			{
				tracker.entriesByItem[itemDescriptor].UnorderedRemove(node);
				// The count drops only for an enabled part, mirroring how it was raised.
				if (node.Ammo.enabled)
				{
					tracker.countByItem[itemDescriptor] = Mathf.Max(tracker.countByItem[itemDescriptor] - 1, 0);
				}
				// The tracker is dropped only once the player has no nodes left.
				if (!this.HasNodesForPlayer(playerId))
				{
					tracker.countByItem.Remove(itemDescriptor);
					this._trackersByPlayer.Remove(playerId);
				}
			}
		}
		else if (obj is EngineNode2)
		{
			this._heatSource = null;
		}
		else if (obj is ItemNode21)
		{
			ItemNode21 itemNode = obj as ItemNode21;
			itemNode.progressTracker.GetProgressDispatcher().subscribers -= new Action<IProgressTracker, int>(this.OnProgressChanged);
		}
	}

	/// <summary>
	/// Linear scan over all nodes. Remove calls it after the removed node is gone from _nodesById.
	/// </summary>
	private bool HasNodesForPlayer(int playerId)
	{
		foreach (VisualNode other in this._nodesById.Values)
		{
			if (other.Controller.GetPlayerId() == playerId)
			{
				return true;
			}
		}
		return false;
	}

	public IEngineNodeDB GetNodesDB()
	{
		return this._nodesDB;
	}

	/// <summary>
	/// Set by the framework. GetNodesDB returns it for the lobby-player and chaingun lookups, so
	/// those need it set first.
	/// </summary>
	public IEngineNodeDB nodesDB
	{
		set
		{
			this._nodesDB = value;
		}
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.ItemEvents.UnsubscribeItemAdded(new Action<int, ItemDescriptor>(this.OnItemAdded));
		this._fireObserver.RemoveAction(new ObserverAction<int>(this.OnFire));
		this._alphaObserver.RemoveAction(new ObserverAction<int>(this.OnAlphaFire));
	}

	private ItemTracker GetOrCreateTracker(WeaponConfig weaponConfig)
	{
		ItemTracker tracker = null;
		if (!this._trackersByPlayer.TryGetValue(weaponConfig.GetPlayerId(), out tracker))
		{
			// The tracker's flag comes from whether this weapon's controller belongs to the local
			// player.
			ItemTracker newTracker = new ItemTracker(weaponConfig.IsLocalPlayer());
			this._trackersByPlayer[weaponConfig.GetPlayerId()] = newTracker;
			tracker = newTracker;
		}
		return tracker;
	}

	/// <summary>
	/// Needs the node and its player's tracker to be registered, because it uses indexers. For
	/// example, count 2 with a disable becomes 1, and count 0 with a disable stays 0. The duration
	/// is then recomputed for the new count.
	/// </summary>
	private void OnPartEnabledChanged(int nodeId, bool enabled)
	{
		VisualNode node = this._nodesById[nodeId];
		ItemDescriptor itemDescriptor = node.ItemHolder.itemDescriptor;
		int playerId = node.Controller.GetPlayerId();
		ItemTracker tracker = this._trackersByPlayer[playerId];
		int count = tracker.countByItem[itemDescriptor];
		tracker.countByItem[itemDescriptor] = Mathf.Max(count + (enabled ? 1 : -1), 0);
		this.RefreshCooldownDurations(tracker, playerId);
	}

	private void OnFire(ref int playerId)
	{
		ItemTracker tracker;
		// Normal fire never starts a cooldown while the selected item is a TeslaRam. Alpha fire
		// has no such check.
		if (this._trackersByPlayer.TryGetValue(playerId, out tracker) && tracker.GetSelectedItem() != null && tracker.GetSelectedItem().itemCategory != ItemCategory.TeslaRam)
		{
			this.TryStartCooldown(playerId, tracker);
		}
	}

	private void OnAlphaFire(ref int playerId)
	{
		ItemTracker tracker;
		if (this._trackersByPlayer.TryGetValue(playerId, out tracker))
		{
			this.TryStartCooldown(playerId, tracker);
		}
	}

	private void OnProgressChanged(IProgressTracker progress, int nodeId)
	{
		VisualNode node;
		ItemTracker tracker;
		if (this._nodesById.TryGetValue(nodeId, out node) && this._trackersByPlayer.TryGetValue(node.Controller.GetPlayerId(), out tracker))
		{
			ItemDescriptor itemDescriptor = node.ItemHolder.itemDescriptor;
			CooldownState2 state;
			// Acts once per started cooldown. TryStartCooldown resets kky to 0, and this
			// increments it. kkx becomes progress plus (old kkw / elapsed) times old kkx, capped
			// at step times progress. For example, kkw 0.5, elapsed 1, kkx 0.2, progress 0.3 and
			// step 2 give 0.3 + 0.5*0.2 = 0.4, under the cap of 0.6. kkw becomes 1 and then decays
			// in LateTick.
			if (progress.GetElapsed() > 0f && tracker.cooldownByItem.TryGetValue(itemDescriptor, out state) && state.kky == 0)
			{
				float value = state.kkx;
				float ratio = state.kkw / progress.GetElapsed();
				value = progress.GetProgress() + ratio * value;
				state.kkw = progress.GetElapsed();
				float maxValue = progress.GetStep() * progress.GetProgress();
				if (value > maxValue)
				{
					value = maxValue;
				}
				state.kkx = value;
				state.kky++;
				this.RefreshCooldownDurations(tracker, node.Controller.GetPlayerId());
			}
		}
	}

	/// <summary>
	/// Any loaded timing recomputes durations for every tracker, not only those holding that item.
	/// </summary>
	private void OnTimingsLoaded(IWeaponTiming timing, ItemDescriptor itemDescriptor)
	{
		Dictionary<int, ItemTracker>.Enumerator enumerator = this._trackersByPlayer.GetEnumerator();
		while (enumerator.MoveNext())
		{
			ItemTracker tracker = enumerator.Current.Value;
			this.RefreshCooldownDurations(tracker, enumerator.Current.Key);
		}
	}

	private void OnItemAdded(int playerId, ItemDescriptor itemDescriptor)
	{
		ItemTracker tracker = null;
		if (!this._trackersByPlayer.TryGetValue(playerId, out tracker))
		{
			// An unknown player gets a new tracker with the flag set and this item added. For a
			// known player the item is only selected, not added.
			tracker = new ItemTracker(true);
			tracker.AddItem(itemDescriptor);
			this._trackersByPlayer.Add(playerId, tracker);
		}
		tracker.SelectItem(itemDescriptor);
		this.RefreshCooldownDurations(tracker, playerId);
	}

	private void TryStartCooldown(int playerId, ItemTracker tracker)
	{
		if (this._trackersByPlayer.TryGetValue(playerId, out tracker))
		{
			bool suppressFeedback = false;
			LobbyPlayerNode playerNode;
			// The lobby flag is read only for active trackers. It hides the start dispatch and the
			// HUD cooldown, but the cooldown still accrues.
			if (tracker.IsActive() && this.GetNodesDB().TryQueryNode<LobbyPlayerNode>(playerId, out playerNode))
			{
				suppressFeedback = playerNode.linkedData.GetFlagOne();
			}
			VisualNode node;
			// Checks run in order: a selected item, a representative node, at least one enabled
			// part, readiness, then power. Readiness can send empty-ammo feedback, and power is
			// checked only once the item is ready.
			if (tracker.GetSelectedItem() != null && this._nodesByItem.TryGetValue(tracker.GetSelectedItem(), out node) && tracker.countByItem[tracker.GetSelectedItem()] > 0 && this.IsCooldownReady(node, tracker, playerId) && this.HasEnoughPower(node, tracker))
			{
				if (!suppressFeedback)
				{
					this._cooldownStartedObservable.Dispatch(ref playerId);
				}
				CooldownState2 state = tracker.cooldownByItem[tracker.GetSelectedItem()];
				ItemDescriptor itemDescriptor = tracker.GetSelectedItem();
				float duration = tracker.progressByItem[itemDescriptor];
				// The remaining time is at or below zero here, so any overshoot from the last
				// countdown is carried into this cooldown.
				tracker.rateByItem[itemDescriptor] += duration;
				if (tracker.IsActive() && !suppressFeedback)
				{
					this.ItemInventoryAccess.StartCooldownForItem(itemDescriptor, duration);
				}
				// Resetting kky re-arms OnProgressChanged for this cooldown.
				state.kky = 0;
			}
		}
	}

	private bool HasEnoughPower(VisualNode node, ItemTracker tracker)
	{
		// The cost comes from the representative node's Health value. Only active trackers are
		// checked; all others pass. A chaingun's cost is per frame, so a cost of 10 with a 0.02 s
		// frame gives 0.2. An active tracker needs an EngineNode2 to have supplied _heatSource.
		float cost = node.Health.GetValue();
		if (tracker.IsActive())
		{
			if (tracker.GetSelectedItem().itemCategory == ItemCategory.Chaingun)
			{
				cost *= Time.deltaTime;
			}
			if (this._heatSource.GetCharge() - cost < 0f)
			{
				if (tracker.IsActive())
				{
					this.ItemInventoryAccess.PlayNotEnoughPowerForItem(tracker.GetSelectedItem());
				}
				this._heatSource.NotifyNotEnoughCharge();
				// The HUD and heat source are told on every shortfall. The sound needs a deficit
				// of more than 10% of the cost: with cost 20, charge 17 gives -3 < -2 and plays,
				// while charge 19 gives -1 and does not.
				if (Time.timeSinceLevelLoad >= this._nextNotEnoughPowerTime && this._heatSource.GetCharge() - cost < -(cost / 100f) * 10f)
				{
					if (this._canPlayNotEnoughPowerSound)
					{
						EventManager.Instance.PostEvent(StringLookup.Lookup(1458818490), EventAction.PlayEvent);
						this._canPlayNotEnoughPowerSound = false;
					}
					this._nextNotEnoughPowerTime = Time.timeSinceLevelLoad + 0.2f;
				}
				return false;
			}
			this._canPlayNotEnoughPowerSound = true;
		}
		return true;
	}

	private bool IsCooldownReady(VisualNode node, ItemTracker tracker, int playerId)
	{
		// Ready means remaining time at or below zero. A ready shot also delays empty-ammo
		// feedback by 0.2 s, so tries right after a shot stay silent. Otherwise feedback with the
		// node ID goes out at most once per 0.2 s.
		if (tracker.rateByItem[tracker.GetSelectedItem()] <= 0f)
		{
			if (tracker.IsActive())
			{
				this._nextCooldownFeedbackTime = Time.timeSinceLevelLoad + 0.2f;
			}
			return true;
		}
		if (tracker.IsActive() && Time.timeSinceLevelLoad >= this._nextCooldownFeedbackTime)
		{
			int nodeId = node.ID;
			this._emptyAmmoDispatcher.Dispatch(ref nodeId);
			this._nextCooldownFeedbackTime = Time.timeSinceLevelLoad + 0.2f;
			return false;
		}
		return false;
	}

	private void RefreshCooldownDurations(ItemTracker tracker, int playerId)
	{
		float speedFactor = 1f;
		ChaingunNode chaingunNode;
		// A selected chaingun scales the duration by its spin. If no spin parts are enabled, the
		// method returns with nothing updated. Otherwise the factor runs from spinInitialCooldown
		// at zero spin to 1 at full spin; for example, an initial value of 3 at half spin gives 2.
		if (tracker.GetSelectedItem() != null && tracker.GetSelectedItem().itemCategory == ItemCategory.Chaingun && this.GetNodesDB().TryQueryMetaNode<ChaingunNode>(ItemKeyEncoder.PackItemKey(playerId, tracker.GetSelectedItem()), out chaingunNode))
		{
			SpinState spinState = chaingunNode.spinStateComponent.GetSpinState();
			if (spinState.enabledCount == 0)
			{
				return;
			}
			IWeaponSpinStatsComponent spinStats = chaingunNode.spinSettings;
			speedFactor = Mathf.Lerp(spinStats.spinInitialCooldown, 1f, spinState.spinProgress);
		}
		VisualNode node;
		if (tracker.GetSelectedItem() != null && this._nodesByItem.TryGetValue(tracker.GetSelectedItem(), out node))
		{
			// Only the selected item's duration is updated. It is stored for TryStartCooldown and
			// pushed to every part node of that item for this player.
			float duration = this.ComputeCooldown(tracker, node.Timing, speedFactor);
			ItemDescriptor itemDescriptor = tracker.GetSelectedItem();
			tracker.progressByItem[itemDescriptor] = duration;
			FasterList<VisualNode> entries = tracker.entriesByItem[itemDescriptor];
			for (int i = 0; i < entries.Count; i++)
			{
				entries[i].Setting.SetSettingValue(duration);
			}
		}
	}

	private float ComputeCooldown(ItemTracker tracker, IWeaponTiming timing, float speedFactor)
	{
		float delay = timing.delayBetweenShots;
		ItemDescriptor itemDescriptor = tracker.GetSelectedItem();
		// The group fire period is indexed by enabled count minus one, clamped to the array. For
		// example, a delay of 0.6 with periods [1, 0.5, 0.34] gives 0.3 for count 2. Count 5 uses
		// index 2, giving 0.204, and count 0 uses index 0.
		if (timing.groupFirePeriod != null && tracker.countByItem.ContainsKey(itemDescriptor))
		{
			int count = Mathf.Min(tracker.countByItem[itemDescriptor], timing.groupFirePeriod.Length);
			delay *= timing.groupFirePeriod[Mathf.Max(0, count - 1)];
		}
		CooldownState2 state = tracker.cooldownByItem[itemDescriptor];
		// For example, 0.3 with kkx 0.4 and a speed factor of 2 gives 0.3 * 1.4 * 2 = 0.84. The
		// cooldown state must exist for the selected item.
		float cooldown = delay * (1f + state.kkx);
		cooldown *= speedFactor;
		return cooldown;
	}
}
