/*
 * Several independent pieces of game logic are defined here. SlotRegistry records the items a
 * GarageMediator reports and asks a slot service whether each slot's stored cost is still current,
 * then tells its own listeners when it is not. GameModeController keeps the current mode and
 * notifies listeners only when it changes. WheelAudioEngine2 groups wheel nodes by machine and
 * uses a frame-by-frame task to turn their averaged speed, load, level and slip into engine and
 * skid sound events. VehicleInputEngine groups rotor nodes by machine, turns remote machines'
 * input into direction flags and a throttle value, and a few small commands and a filter-settings
 * holder complete the set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Fabric;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class SlotRegistry : IInitialize, IWaitForFrameworkDestruction
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GarageMediator events;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GarageScreenComponent config;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IServiceRequestFactory requestFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<UniqueSlotIdentifier, uint, uint> onSlotOutdated = delegate { };

	/// <summary>
	/// An item id maps to true from the moment OnItemReceived records it until CheckSlot sends its
	/// request. That entry and the matching availableItems entry must both be true for a check to
	/// run.
	/// </summary>
	private Dictionary<uint, bool> pendingItems = new Dictionary<uint, bool>();

	/// <summary>
	/// Set to false when the received item has a count of zero, so such items are recorded but
	/// never checked.
	/// </summary>
	private Dictionary<uint, bool> availableItems = new Dictionary<uint, bool>();

	private Dictionary<uint, UniqueSlotIdentifier> slotsByItem = new Dictionary<uint, UniqueSlotIdentifier>();

	/// <summary>
	/// Holds the latest item.Cost per slot; a later item for the same slot overwrites it.
	/// ValidateSlot and CheckSlot compare service answers against this value.
	/// </summary>
	private Dictionary<UniqueSlotIdentifier, uint> costsBySlot = new Dictionary<UniqueSlotIdentifier, uint>();

	[Inject]
	internal GarageMediator Events
	{
		private get
		{
			return events;
		}
		set
		{
			events = value;
		}
	}

	[Inject]
	internal GarageScreenComponent Config
	{
		private get
		{
			return config;
		}
		set
		{
			config = value;
		}
	}

	[Inject]
	internal IServiceRequestFactory RequestFactory
	{
		private get
		{
			return requestFactory;
		}
		set
		{
			requestFactory = value;
		}
	}

	public void AddSlotListener(Action<UniqueSlotIdentifier, uint, uint> listener)
	{
		onSlotOutdated += listener;
	}

	public void RemoveSlotListener(Action<UniqueSlotIdentifier, uint, uint> listener)
	{
		onSlotOutdated -= listener;
	}

	/// <summary>
	/// Subscribes to the mediator's item events once injection is complete. The subscription is
	/// undone in OnFrameworkDestroyed, and the two calls must stay paired.
	/// </summary>
	void IInitialize.OnDependenciesInjected()
	{
		Events.AddSlotListener(OnItemReceived);
	}

	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		Events.RemoveSlotListener(OnItemReceived);
	}

	/// <summary>
	/// A slot with no recorded cost is reported invalid at once, without a service call. Otherwise
	/// the answer is valid only when it is below the stored cost. For example, with a cost of 10,
	/// an answer of 9 gives true and an answer of 10 gives false. If the request fails, the error
	/// delegate is empty and the callback is not called.
	/// </summary>
	public void ValidateSlot(UniqueSlotIdentifier slot, Action<UniqueSlotIdentifier, bool> callback)
	{
		uint threshold = 0u;
		if (costsBySlot.ContainsKey(slot))
		{
			threshold = costsBySlot[slot];
		}
		else
		{
			callback(slot, arg2: false);
			return;
		}
		SlotRequest request = new SlotRequest
		{
			uniqueSlotIdentifier = slot
		};
		ServiceRequestBase6 serviceRequest = RequestFactory.Create<ServiceRequestBase6, SlotRequest>(request);
		serviceRequest.SetAnswer(new ServiceAnswer<uint>(delegate(uint receivedId)
		{
			if (receivedId < threshold)
			{
				callback(slot, true);
			}
			else
			{
				callback(slot, false);
			}
		}, delegate
		{
		}));
		serviceRequest.Execute();
	}

	/// <summary>
	/// Stores the item's availability, pending flag, slot and cost before calling CheckSlot,
	/// because CheckSlot reads all four dictionaries. An item with Count 0 is stored as
	/// unavailable, so the check returns early.
	/// </summary>
	private void OnItemReceived(ItemData2 item)
	{
		availableItems[item.Id] = true;
		if (item.Count == 0)
		{
			availableItems[item.Id] = false;
		}
		pendingItems[item.Id] = true;
		slotsByItem[item.Id] = new UniqueSlotIdentifier(item.SlotId);
		costsBySlot[item.SlotId] = item.Cost;
		CheckSlot(item.Id);
	}

	private void CheckSlot(uint itemId)
	{
		// An item id missing from either dictionary has never been received, so there is nothing
		// to check.
		if (!availableItems.ContainsKey(itemId) || !pendingItems.ContainsKey(itemId))
		{
			return;
		}
		if (!availableItems[itemId] || !pendingItems[itemId])
		{
			return;
		}
		UniqueSlotIdentifier uniqueSlotIdentifier = slotsByItem[itemId];
		SlotRequest request = new SlotRequest();
		request.uniqueSlotIdentifier = new UniqueSlotIdentifier(uniqueSlotIdentifier);
		ServiceRequestBase6 serviceRequest = RequestFactory.Create<ServiceRequestBase6, SlotRequest>(request);
		// The cost is captured before the request runs, so the answer is compared with the value
		// that was current when the request was sent.
		uint oldValue = costsBySlot[uniqueSlotIdentifier];
		serviceRequest.SetAnswer(new ServiceAnswer<uint>(delegate(uint createdId)
		{
			// An answer of 0, or one below the captured cost, marks the slot outdated. With
			// oldValue 5, an answer of 3 notifies listeners with 5, while an answer of 7 notifies
			// nobody.
			if (createdId == 0 || createdId < oldValue)
			{
				onSlotOutdated(request.uniqueSlotIdentifier, itemId, oldValue);
			}
		}, delegate
		{
			onSlotOutdated(request.uniqueSlotIdentifier, itemId, 1u);
		}));
		serviceRequest.Execute();
		// Both flags are cleared right after the request is sent, without waiting for its answer.
		// The item is therefore checked only once per OnItemReceived call.
		pendingItems[itemId] = false;
		availableItems[itemId] = false;
	}

	/// <summary>
	/// Returns the cost that OnItemReceived stored for the slot, and false if the slot was never
	/// recorded.
	/// </summary>
	internal bool TryGetSlotId(UniqueSlotIdentifier slot, out uint slotId)
	{
		return costsBySlot.TryGetValue(slot, out slotId);
	}

	/// <summary>
	/// Uses the indexer, so an item id that was never received throws KeyNotFoundException.
	/// </summary>
	internal UniqueSlotIdentifier GetSlotIdentifier(uint itemId)
	{
		return slotsByItem[itemId];
	}
}
internal sealed class GameModeController
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<GameModeKey> modeChanged;

	private GameModeKey currentMode;

	/// <summary>
	/// One shared no-op delegate keeps modeChanged from ever being null. Removing every added
	/// listener leaves only this handler, and it is private, so callers cannot remove it.
	/// </summary>
	private static Action<GameModeKey> emptyHandler;

	public GameModeController()
	{
		if (emptyHandler == null)
		{
			emptyHandler = IgnoreMode;
		}
		modeChanged = emptyHandler;
	}

	public void AddModeListener(Action<GameModeKey> listener)
	{
		modeChanged = (Action<GameModeKey>)Delegate.Combine(modeChanged, listener);
	}

	public void RemoveModeListener(Action<GameModeKey> listener)
	{
		modeChanged = (Action<GameModeKey>)Delegate.Remove(modeChanged, listener);
	}

	/// <summary>
	/// Listeners fire only when the mode differs by Equals. Because currentMode starts as
	/// default(GameModeKey), setting that default value first notifies nobody.
	/// </summary>
	public void SetMode(GameModeKey mode)
	{
		if (!currentMode.Equals(mode))
		{
			currentMode = mode;
			modeChanged(currentMode);
		}
	}

	public GameModeKey GetMode()
	{
		return currentMode;
	}

	private static void IgnoreMode(GameModeKey mode)
	{
	}
}
internal sealed class DestroyedCubesStatistic : CubeStatsCommand
{
	public DestroyedCubesStatistic()
		: base()
	{
	}

	protected override void Configure()
	{
		// Chooses which in-game statistic this command reports; the counting logic is in
		// CubeStatsCommand.
		SetStatId(InGameStatId.DestroyedCubes);
	}
}
internal sealed class EmptyHandler
{
	public EmptyHandler()
	{
	}
}
internal sealed class WheelAudioEngine2 : SingleNodeEngine<PlayerNode12>, IQueryableNodeEngine, IEngine
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEngineNodeDB engineNodesDb;

	private ITaskRoutine soundRoutine;

	/// <summary>
	/// Counts every added wheel across all machines, so the sound task runs only while at least one
	/// wheel exists.
	/// </summary>
	private int wheelCount;

	private Dictionary<int, FasterList<PlayerNode12>> wheelsByMachine = new Dictionary<int, FasterList<PlayerNode12>>(20);

	public IEngineNodeDB nodesDB
	{
		set { engineNodesDb = value; }
	}

	public WheelAudioEngine2()
	{
		soundRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(UpdateWheelSounds());
	}

	private IEngineNodeDB GetNodesDB()
	{
		return engineNodesDb;
	}

	protected override void Add(PlayerNode12 wheel)
	{
		int num = wheel.weaponConfig.GetMachineId();
		if (!wheelsByMachine.ContainsKey(wheel.weaponConfig.GetMachineId()))
		{
			wheelsByMachine[num] = new FasterList<PlayerNode12>();
		}
		wheelsByMachine[num].Add(wheel);
		// The post-increment compares the old count, so the task starts only when the first wheel
		// arrives.
		if (wheelCount++ == 0)
		{
			soundRoutine.Start();
		}
	}

	protected override void Remove(PlayerNode12 wheel)
	{
		int key = wheel.weaponConfig.GetMachineId();
		if (wheelsByMachine.ContainsKey(wheel.weaponConfig.GetMachineId()))
		{
			wheelsByMachine[key].UnorderedRemove(wheel);
			if (wheelsByMachine[key].Count == 0)
			{
				wheelsByMachine.Remove(key);
			}
		}
		// The task stops when the count returns to zero. A Remove without a matching Add would
		// make it negative.
		if ((wheelCount -= 1) == 0)
		{
			soundRoutine.Stop();
		}
	}

	/// <summary>
	/// Runs endlessly while started. After each ModelNode it yields, so each frame handles one
	/// machine node. When no nodes exist it yields once per pass, so the loop never spins inside a
	/// single frame.
	/// </summary>
	private IEnumerator UpdateWheelSounds()
	{
		while (true)
		{
			FasterReadOnlyListCast<Svelto.ECS.INode, ModelNode> wheelNodes = GetNodesDB().QueryNodes<ModelNode>();
			for (int nodeIndex = 0; nodeIndex < wheelNodes.Count; nodeIndex++)
			{
				ModelNode currentWheelNode = wheelNodes[nodeIndex];
				FasterList<PlayerNode12> wheelList;
				if (wheelsByMachine.TryGetValue(currentWheelNode.ID, out wheelList) && wheelList.Count > 0)
				{
					float speedSum = 0f;
					float loadSum = 0f;
					float levelSum = 0f;
					int activeCount = 0;
					float forwardSlip = 0f;
					float sidewaysSlip = 0f;
					for (int i = 0; i < wheelList.Count; i++)
					{
						PlayerNode12 wheel = wheelList[i];
						// Only wheels that are not disabled, are in range and are enabled count
						// toward the averages and toward activeCount.
						if (!wheel.ammoData.disabled && wheel.aerofoilComponent.inRange && wheel.recoilComponent.isEnabled)
						{
							// Speed is normalised to the wheel's maximum and its sign is dropped.
							// For example, speeds of 0.5 and -1.2 of the maximum sum to 1.7 and
							// average to 0.85.
							float speed = wheel.Shield.wheelSpeed / wheel.maxSpeedSettings.maxSpeed;
							speed = Mathf.Abs(speed);
							speedSum += speed;
							float load = wheel.auxiliaryComponent.wheelLoad;
							if (!wheel.animationData.grounded)
							{
								load = 0f;
							}
							loadSum += load;
							int level = wheel.engineComponent.level;
							levelSum += level;
							activeCount++;
							forwardSlip += Mathf.Abs(wheel.wheelSlipData.forwardSlip);
							sidewaysSlip += Mathf.Abs(wheel.wheelSlipData.sidewaysSlip);
						}
					}
					if (activeCount > 0)
					{
						// The averages of load and speed are kept strictly inside 0 to 1, while
						// level is averaged without clamping. Loads of 0.3 and 0 (airborne)
						// average to 0.15.
						loadSum = Mathf.Clamp(loadSum / activeCount, 0.0001f, 0.9999f);
						speedSum = Mathf.Clamp(speedSum / activeCount, 0.0001f, 0.9999f);
						levelSum /= activeCount;
					}
					// Slip is divided by every wheel on the machine, including inactive ones. This
					// divisor is never zero because the list was checked to be non-empty.
					forwardSlip /= wheelList.Count;
					sidewaysSlip /= wheelList.Count;
					// Sounds are started or stopped before their parameters are set, because the
					// parameter methods act only while the sound is marked as playing.
					UpdateSkidSound(currentWheelNode, activeCount);
					UpdateSkidParameters(currentWheelNode, forwardSlip, sidewaysSlip);
					UpdateEngineSound(currentWheelNode, activeCount);
					UpdateEngineParameters(currentWheelNode, speedSum, loadSum, levelSum);
				}
				yield return null;
			}
			if (wheelNodes.Count == 0)
			{
				yield return null;
			}
		}
	}

	private void UpdateEngineParameters(ModelNode node, float speed, float load, float level)
	{
		// The last values sent are cached on the node, so the sound engine receives a parameter
		// only when it changes. For speed and load, that means a change of more than 0.01.
		if (node.GrapplingHook.IsEnabled())
		{
			if (node.GrapplingHook.GetDuration() != level)
			{
				EventManager.Instance.SetParameter(node.BlinkingEffectController.GetTitle(), StringLookup.Lookup(1458818223), level, node.HealthFeedback.audioGO);
				node.GrapplingHook.SetDuration(level);
			}
			if (Mathf.Abs(node.GrapplingHook.GetElapsed() - speed) > 0.01f)
			{
				EventManager.Instance.SetParameter(node.BlinkingEffectController.GetTitle(), StringLookup.Lookup(1458819132), speed, node.HealthFeedback.audioGO);
				node.GrapplingHook.SetElapsed(speed);
			}
			if (Mathf.Abs(node.GrapplingHook.GetOffset() - load) > 0.01f)
			{
				EventManager.Instance.SetParameter(node.BlinkingEffectController.GetTitle(), StringLookup.Lookup(1458818168), load, node.HealthFeedback.audioGO);
				node.GrapplingHook.SetOffset(load);
			}
		}
	}

	/// <summary>
	/// Starts the engine sound when a machine gains active wheels and stops it when none remain.
	/// The enabled flag keeps play and stop events from repeating every frame.
	/// </summary>
	private void UpdateEngineSound(ModelNode node, int activeCount)
	{
		if (!node.GrapplingHook.IsEnabled() && activeCount > 0)
		{
			EventManager.Instance.PostEvent(node.BlinkingEffectController.GetTitle(), EventAction.PlaySound, null, node.HealthFeedback.audioGO);
			node.GrapplingHook.SetEnabled(true);
		}
		else if (node.GrapplingHook.IsEnabled() && activeCount == 0)
		{
			EventManager.Instance.PostEvent(node.BlinkingEffectController.GetTitle(), EventAction.StopSound, null, node.HealthFeedback.audioGO);
			node.GrapplingHook.SetEnabled(false);
		}
	}

	private void UpdateSkidParameters(ModelNode node, float forwardSlip, float sidewaysSlip)
	{
		// Unlike the engine parameters, slip values are resent on any exact change, with no
		// tolerance.
		if (node.LockOnController.IsActive())
		{
			if (node.LockOnController.GetThreshold() != forwardSlip)
			{
				EventManager.Instance.SetParameter(node.BlinkingEffectController.GetDescription(), StringLookup.Lookup(1458819126), forwardSlip, node.HealthFeedback.audioGO);
				node.LockOnController.SetThreshold(forwardSlip);
			}
			if (node.LockOnController.GetScale() != sidewaysSlip)
			{
				EventManager.Instance.SetParameter(node.BlinkingEffectController.GetDescription(), StringLookup.Lookup(1458819096), sidewaysSlip, node.HealthFeedback.audioGO);
				node.LockOnController.SetScale(sidewaysSlip);
			}
		}
	}

	private void UpdateSkidSound(ModelNode node, int activeCount)
	{
		if (!node.LockOnController.IsActive() && activeCount > 0)
		{
			EventManager.Instance.PostEvent(node.BlinkingEffectController.GetDescription(), EventAction.PlaySound, null, node.HealthFeedback.audioGO);
			node.LockOnController.SetActive(true);
		}
		else if (node.LockOnController.IsActive() && activeCount == 0)
		{
			EventManager.Instance.PostEvent(node.BlinkingEffectController.GetDescription(), EventAction.StopSound, null, node.HealthFeedback.audioGO);
			node.LockOnController.SetActive(false);
		}
	}
}
internal sealed class AimTargetCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker targetChecker;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ProgressTimer weapon;

	private IntFloatRecord data;

	[Inject]
	internal TargetLockTracker TargetChecker
	{
		private get
		{
			return targetChecker;
		}
		set
		{
			targetChecker = value;
		}
	}

	[Inject]
	internal ProgressTimer Weapon
	{
		private get
		{
			return weapon;
		}
		set
		{
			weapon = value;
		}
	}

	/// <summary>
	/// Execute reads data.count and data.ratio, so this must be given an IntFloatRecord before
	/// Execute runs.
	/// </summary>
	public IDispatchableCommand Inject(object dependency)
	{
		data = (dependency as IntFloatRecord);
		return this;
	}

	public void Execute()
	{
		// When the record's count identifies a local player target, the timer restarts with its
		// full delay. Otherwise it restarts with its chunk size.
		if (TargetChecker.IsLocalTarget(TargetType.Player, data.count))
		{
			Weapon.Restart(data.ratio, Weapon.GetFullDelay());
		}
		else
		{
			Weapon.Restart(data.ratio, Weapon.GetChunkSize());
		}
	}
}
internal sealed class ResetSaveCommand : IDispatchableCommand, ICommand
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PhotonLobby save;

	[Inject]
	internal PhotonLobby Save
	{
		private get
		{
			return save;
		}
		set
		{
			save = value;
		}
	}

	public void Execute()
	{
		// The analytics error is sent before the lobby handles the disconnect.
		AnalyticsEvents.SendError(StringLookup.Lookup(1458710914));
		Save.OnDisconnected();
	}
}
internal sealed class VehicleInputEngine : INodesEngine, ITickable, IQueryableNodeEngine, INodeEngine, IEngine, ITickableBase
{
	private Dictionary<int, FasterList<MachineNode>> verticalRotors = new Dictionary<int, FasterList<MachineNode>>(20);

	private Dictionary<int, FasterList<MachineNode>> horizontalRotors = new Dictionary<int, FasterList<MachineNode>>(20);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEngineNodeDB engineNodesDb;

	public IEngineNodeDB nodesDB
	{
		set { engineNodesDb = value; }
	}

	public Type[] AcceptedNodes()
	{
		return new Type[1]
		{
			typeof(MachineNode)
		};
	}

	/// <summary>
	/// Only rotors on machines other than the local player's are tracked. Each one also subscribes
	/// to its part-disabled value, and Remove unsubscribes it.
	/// </summary>
	public void Add(Svelto.ECS.INode node)
	{
		if (node is MachineNode obj)
		{
			if (!obj.Move.IsLocalPlayer())
			{
				AddRotor(obj.Move.GetMachineId(), obj);
				((DispatchOnSet<bool>)obj.Health.isPartDisabled).NotifyOnValueSet(OnPartDisabledChanged);
			}
		}
	}

	public void Remove(Svelto.ECS.INode node)
	{
		MachineNode obj = node as MachineNode;
		if (!obj.Move.IsLocalPlayer())
		{
			RemoveRotor(obj.Move.GetMachineId(), obj);
			((DispatchOnSet<bool>)obj.Health.isPartDisabled).StopNotify(OnPartDisabledChanged);
		}
	}

	public void Tick(float deltaSec)
	{
		FasterReadOnlyListCast<Svelto.ECS.INode, UnitNode> fasterReadOnlyListCast = GetNodesDB().QueryNodes<UnitNode>();
		for (int i = 0; i < fasterReadOnlyListCast.Count; i++)
		{
			UnitNode unit = fasterReadOnlyListCast[i];
			// Units that are stunned, belong to the local player or have no rigidbody are skipped.
			if (unit.StunState.stunned || unit.Body.IsLocalPlayer() || unit.Movement.rb == null)
			{
				continue;
			}
			bool flag = verticalRotors.ContainsKey(unit.ID);
			bool flag2 = horizontalRotors.ContainsKey(unit.ID);
			if (flag || flag2)
			{
				// The unit is skipped only when both dictionaries have an entry and both lists are
				// empty. A unit with just one entry is updated even if that list is empty.
				if (flag && verticalRotors[unit.ID].Count == 0 && flag2 && horizontalRotors[unit.ID].Count == 0)
				{
					continue;
				}
				UpdateInputFlags(unit);
				UpdateThrottle(unit);
			}
		}
	}

	/// <summary>
	/// A disabled part leaves the rotor lists and a re-enabled part rejoins them. In both cases the
	/// owning unit's health component is set enabled.
	/// </summary>
	private void OnPartDisabledChanged(int nodeId, bool value)
	{
		if (!GetNodesDB().TryQueryNode<MachineNode>(nodeId, out var node))
		{
			return;
		}
		if (value)
		{
			RemoveRotor(node.Move.GetMachineId(), node);
		}
		else
		{
			AddRotor(node.Move.GetMachineId(), node);
		}
		if (GetNodesDB().TryQueryNode<UnitNode>(node.Move.GetMachineId(), out var node2))
		{
			node2.Health.SetEnabled(true);
		}
	}

	private void AddRotor(int machineId, MachineNode rotor)
	{
		CubeFaceData c = rotor.steering.rotorData;
		// Up and down faces go to the vertical list. The result is also written into IsVertical
		// on the face data.
		c.IsVertical = c.Face == CubeFace.Up || c.Face == CubeFace.Down;
		if (c.IsVertical)
		{
			// Each machine's list is created on first use with room for six rotors.
			if (!verticalRotors.ContainsKey(machineId))
			{
				verticalRotors.Add(machineId, new FasterList<MachineNode>(6));
			}
			verticalRotors[machineId].Add(rotor);
		}
		else
		{
			if (!horizontalRotors.ContainsKey(machineId))
			{
				horizontalRotors.Add(machineId, new FasterList<MachineNode>(6));
			}
			horizontalRotors[machineId].Add(rotor);
		}
	}

	/// <summary>
	/// Removes the rotor from both lists without checking its face. Lists that become empty stay in
	/// the dictionaries, where Tick's emptiness check finds them.
	/// </summary>
	private void RemoveRotor(int machineId, MachineNode rotor)
	{
		if (verticalRotors.ContainsKey(machineId))
		{
			verticalRotors[machineId].UnorderedRemove(rotor);
		}
		if (horizontalRotors.ContainsKey(machineId))
		{
			horizontalRotors[machineId].UnorderedRemove(rotor);
		}
	}

	private void UpdateInputFlags(UnitNode unit)
	{
		IFlagSet flags = unit.Targeting;
		MachineInputData machineInput = unit.Shooting.machineInput;
		// Vertical flags are set only when exactly one of up or down is pressed. Pressing both, or
		// neither, clears both flags.
		if (machineInput.moveUpwards != machineInput.moveDown)
		{
			flags.SetFlagOne(machineInput.moveUpwards);
			flags.SetFlagTwo(machineInput.moveDown);
		}
		else
		{
			flags.SetFlagTwo(false);
			flags.SetFlagOne(false);
		}
		// A dead zone of 0.01 on each axis keeps tiny inputs from setting a direction flag.
		flags.SetFlagThree(machineInput.horizontalAxis > 0.01f);
		flags.SetFlagFour(machineInput.horizontalAxis < -0.01f);
		flags.SetFlagFive(machineInput.forwardAxis > 0.01f);
		flags.SetFlagSix(machineInput.forwardAxis < -0.01f);
	}

	private void UpdateThrottle(UnitNode unit)
	{
		IFlagSet flags = unit.Targeting;
		EngineSoundParams soundParams = unit.EngineSound;
		IInputSource stats = unit.Stats;
		float activity = 0f;
		// Each axis adds 1 when exactly one of its two flags is set, and the total is scaled by
		// one third. Up plus forward gives 2 × 0.333333, or about 0.67.
		if (flags.GetFlagOne() != flags.GetFlagTwo())
		{
			activity++;
		}
		if (flags.GetFlagThree() != flags.GetFlagFour())
		{
			activity++;
		}
		if (flags.GetFlagFive() != flags.GetFlagSix())
		{
			activity++;
		}
		activity *= 0.333333f;
		soundParams.SetLimit(activity);
		soundParams.SetLimit(activity);
		stats.SetActive(flags.GetFlagOne());
		stats.SetLocked(flags.GetFlagTwo());
	}

	private IEngineNodeDB GetNodesDB()
	{
		return engineNodesDb;
	}
}
internal sealed class ItemFilterSettings
{
	public ItemSortMode SortMode = ItemSortMode.MOST_BOUGHT;

	public uint CategoryId = 0u;

	public uint TypeId = 0u;

	public uint RarityId = 0u;

	public bool ShowOwned = false;

	public bool ShowLocked = false;

	public bool ShowUnavailable = false;

	public TextSearchField SearchField = TextSearchField.ALL;

	public string SearchText = string.Empty;

	/// <summary>
	/// SortMode and SearchField do not affect whether the settings count as default. A null
	/// SearchText counts as non-default, because only string.Empty passes the check.
	/// </summary>
	public bool IsDefault()
	{
		return CategoryId == 0 && TypeId == 0 && RarityId == 0 && !ShowOwned && !ShowLocked && !ShowUnavailable && !(SearchText != string.Empty);
	}
}
internal sealed class ScreenPlaceholder
{
	public ScreenPlaceholder()
	{
	}
}
internal sealed class FallbackSource
{
	public FallbackSource()
	{
	}
}
