/*
 * Counts down stun timers of stunnable machines each tick and ends the stun when a timer runs out.
 * MachineStunEngine reads StunnableNode entries from the database handed in through nodesDB. It
 * lowers the timer of each stunned machine owned by the local player or an AI bot by the frame
 * delta. At zero it clears the stun and raises the machine's own event. For non-bot machines it
 * also re-enables the injected game state, broadcasts over the network and raises the global stun
 * observable. The file also holds WeaponSettingsNode, a plain settings holder.
 */
using Simulation;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using RCNetwork.Events;

/// <summary>
/// Get/set pairs with no validation. Only title and description are filled on construction, through
/// LoadStrings; numbers start at zero and flags at false.
/// </summary>
internal sealed class WeaponSettingsNode : StatsComponent, EffectComponent, ScoreComponent {
	private float duration;
	private float elapsed;
	private bool enabled;
	private bool active;
	private float threshold;
	private float scale;
	private float offset;
	private string title = string.Empty;
	private string description = string.Empty;
	public WeaponSettingsNode() {
		LoadStrings();
	}
	public string GetTitle() {
		return title;
	}
	public string GetDescription() {
		return description;
	}
	public float GetDuration() {
		return duration;
	}
	public void SetDuration(float value) {
		duration = value;
	}
	public float GetElapsed() {
		return elapsed;
	}
	public void SetElapsed(float value) {
		elapsed = value;
	}
	public bool IsEnabled() {
		return enabled;
	}
	public void SetEnabled(bool value) {
		enabled = value;
	}
	public bool IsActive() {
		return active;
	}
	public void SetActive(bool value) {
		active = value;
	}
	public float GetThreshold() {
		return threshold;
	}
	public void SetThreshold(float value) {
		threshold = value;
	}
	public float GetScale() {
		return scale;
	}
	public void SetScale(float value) {
		scale = value;
	}
	public float GetOffset() {
		return offset;
	}
	public void SetOffset(float value) {
		offset = value;
	}
	private void LoadStrings() {
		title = StringLookup.Lookup(1458819306);
		description = StringLookup.Lookup(1458819273);
	}
}
internal sealed class MachineStunEngine : IQueryableNodeEngine, ITickable {
	[Inject]
	internal EnabledState GameState {
		private get {
			return gameState;
		}
		set {
			gameState = value;
		}
	}
	[Inject]
	internal INetworkCommandDispatcher NetworkEventSender {
		private get {
			return networkEventSender;
		}
		set {
			networkEventSender = value;
		}
	}
	[Inject]
	internal MachineStunnedObservable MachineStunDispatcher {
		private get {
			return machineStunDispatcher;
		}
		set {
			machineStunDispatcher = value;
		}
	}
	/// <summary>
	/// Write-only. Tick reads it through GetNodesDB, so the database must be assigned before the
	/// first Tick.
	/// </summary>
	public IEngineNodeDB nodesDB {
		set {
			engineNodeDb = value;
		}
	}
	private EnabledState gameState;
	private INetworkCommandDispatcher networkEventSender;
	private MachineStunnedObservable machineStunDispatcher;
	private IEngineNodeDB engineNodeDb;
	/// <summary>
	/// Allocated once and refilled before each dispatch in Tick rather than created per event.
	/// </summary>
	private SyncState syncState;
	private MachineStunnedData stunnedData;
	public MachineStunEngine() {
		syncState = new SyncState();
		stunnedData = new MachineStunnedData(0, isStunned: false);
	}
	private IEngineNodeDB GetNodesDB() {
		return engineNodeDb;
	}
	public void Tick(float deltaSec) {
		FasterReadOnlyListCast<INode, StunnableNode> fasterReadOnlyListCast = GetNodesDB().QueryNodes<StunnableNode>();
		FasterListEnumeratorCast<StunnableNode, INode> enumerator = fasterReadOnlyListCast.GetEnumerator();
		while (enumerator.MoveNext()) {
			StunnableNode current = enumerator.Current;
			IMachineStunComponent machineStunComponent = current.stunComponent;
			BodyData bodyData = current.bodyData;
			// Stunned machines of remote players are not counted down here.
			if (machineStunComponent.stunned && (bodyData.IsLocalPlayer() || bodyData.IsAiBot())) {
				int iD = current.ID;
				// Example: a timer of 0.05 with a delta of 0.1 becomes -0.05, which is stored and
				// ends the stun on this tick.
				float timeLeft = machineStunComponent.stunTimer - deltaSec;
				machineStunComponent.stunTimer = timeLeft;
				if (timeLeft <= 0f) {
					if (!current.bodyData.IsAiBot()) {
						// Only a player machine re-enables the shared game state; a bot ending its
						// stun leaves it untouched.
						GameState.IsEnabled = true;
					}
					machineStunComponent.stunned = false;
					// The per-machine event fires for bots and players alike, with the machine id
					// passed by ref.
					machineStunComponent.machineStunned.Dispatch(ref iD);
					if (!current.bodyData.IsAiBot()) {
						// For the local player, the end of the stun is sent over the network with
						// the player id, then raised on the global observable with isStunned
						// false.
						syncState.SetState(iD, false, current.bodyData.GetPlayerId());
						NetworkEventSender.DispatchCommandOne(NetworkEvent.BroadcastSpawnEmpMachineEffect, syncState);
						stunnedData.SetValues(iD, isStunned: false);
						MachineStunDispatcher.Dispatch(ref stunnedData);
					}
				}
			}
		}
	}
}
