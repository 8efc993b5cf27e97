/*
 * Spawns the local player's machines and holds several small gameplay, UI and social helpers.
 * MachineSpawnCommand gets a spawn message through Inject. Execute then registers the player in
 * shared registries and builds an ECS entity for the primary machine and for a secondary one if it
 * exists. Each machine is placed on the ground by a raycast and announced through a load request.
 * The other types are independent: a chat channel wrapper, a cloak stats engine, a wall-clock
 * countdown, a purchase-overlay input handler, a friend status handler, a firing-time tracker,
 * command bases and plain data holders.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Svelto.ECS;
using Svelto.ServiceLayer;
using UnityEngine;

/// <summary>
/// Inject must run before Execute, because Execute, RegisterPlayer and AlignToGround all read
/// _spawnMessage. The dependency is cast with "as", so any other type leaves it null and Execute
/// throws when it reads playerId.
/// </summary>
internal sealed class MachineSpawnCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency
{
	/// <summary>
	/// Each dependency is set by the IoC container through its public setter and can only be read
	/// inside this class, because the getters are private.
	/// </summary>
	[Svelto.IoC.InjectAttribute]
	public IntCounterMap OwnershipRegistry { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public StringTable2 PlayerNameRegistry { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public TargetRegistryService TargetingService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public TargetIdIndex StunService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public WeaponTargetMap HealthService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public TargetLockTracker ShieldService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public TargetRegistry ArmorService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public RigidbodyRegistry BoostService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public AiTeamService VisualService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public WeaponRaycastRegistry WeaponRaycastService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public PlayerEventHub SpawnResultPublisher { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public MachineLoader PlayerSlotLookup { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public PlayerSpawner MatchSessionService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public SelectionTracker NotificationService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public RemoteMachineRegistry ScoreService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public TeamColorizer ViewStateService { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public IEntityFactory EntityFactory { private get; set; }

	[Svelto.IoC.InjectAttribute]
	public UserStatsProvider SpawnTimingService { private get; set; }

	private PlayerSpawnMessage _spawnMessage;

	public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency)
	{
		_spawnMessage = dependency as PlayerSpawnMessage;
		return this;
	}

	/// <summary>
	/// Order matters here: RegisterPlayer fills the name, score and target registries before any
	/// entity is built, and each Root is activated before its entity is built and placed.
	/// </summary>
	public void Execute()
	{
		Utility.Console.Log(StringLookup.Lookup(1458799171));
		int playerId = _spawnMessage.playerId;
		ShieldService.Initialize(playerId);
		string userName = Authentication.User.Instance().Username;
		WeaponSessionData machine = PlayerSlotLookup.GetMachine(userName);
		WeaponSessionData secondaryMachine = PlayerSlotLookup.TryGetMachine(userName);
		// The same userId goes into ShieldService's target entry, each entity's
		// PlayerTargetGameObjectComponent and each LoadRequest.
		int userId = (int)SpawnTimingService.GetUserId();
		RegisterPlayer(playerId, userId, userName);
		machine.Root.SetActive(true);
		int score = SpawnTimingService.GetUserScore(userName);
		int machineId = TargetRegistryService.PrimaryMachineId(playerId);
		// Every machine must have at least one entry in Hits; its first body supplies the
		// GameObject, the Rigidbody and the placement target.
		GameObject machineObject = machine.Hits[0].cachedBody.gameObject;
		BuildMachineEntity(playerId, machineId, machine, machineObject, userId, score);
		TargetingService.RegisterTarget(TargetType.Player, playerId, machineId);
		PlaceMachine(playerId, userId, machine);
		// TryGetMachine may return null, in which case only the primary machine is built and
		// placed.
		if (secondaryMachine != null)
		{
			machineId = TargetRegistryService.SecondaryMachineId(playerId);
			GameObject secondaryObject = secondaryMachine.Hits[0].cachedBody.gameObject;
			// The secondary Root is active only while its entity is built and placed, then
			// deactivated again, so only the primary stays active after spawn.
			secondaryMachine.Root.SetActive(true);
			BuildMachineEntity(playerId, machineId, secondaryMachine, secondaryObject, userId, score);
			PlaceMachine(playerId, userId, secondaryMachine);
			secondaryMachine.Root.SetActive(false);
		}
		ScoreService.aedu(userName, playerId);
		OnSpawnCompleted(playerId, machine);
		MatchSessionService.NotifyLevelChanged(playerId);
	}

	/// <summary>
	/// The score stored here comes from the spawn message, while the entity components get the
	/// value read from SpawnTimingService in Execute.
	/// </summary>
	private void RegisterPlayer(int playerId, int userId, string userName)
	{
		PlayerNameRegistry.SetString(playerId, userName);
		OwnershipRegistry.AddEntry(playerId, _spawnMessage.score);
		ShieldService.AddTarget(TargetType.Player, playerId, userId);
		StunService.AddTarget(TargetType.Player, playerId);
		NotificationService.Register(playerId, userName);
	}

	private void OnSpawnCompleted(int playerId, WeaponSessionData machine)
	{
	}

	/// <summary>
	/// Registers the machine id with the targeting, armor, visual, health, boost and raycast
	/// services. It then adds MonoBehaviour implementors to Root, bundles them with plain state
	/// objects in one descriptor, and builds the entity under machineId. Each call adds new
	/// component instances to Root.
	/// </summary>
	private void BuildMachineEntity(int playerId, int machineId, WeaponSessionData machine, GameObject machineObject, int userId, int score)
	{
		GameObject root = machine.Root;
		machine.ShotIndex = machineId;
		Rigidbody rigidbody = machine.Hits[0].cachedBody;
		TargetingService.AddTargetId(TargetType.Player, playerId, machineId);
		ArmorService.RegisterArg(TargetType.Player, machineId, machine.Wielder);
		ArmorService.RegisterGe(TargetType.Player, machineId, machine.Stats);
		VisualService.RegisterGameObject(TargetType.Player, machineId, root);
		HealthService.Add(TargetType.Player, machineId, machine.Rig);
		BoostService.Register(TargetType.Player, machineId, rigidbody);
		// The last argument is half the length of Buffer.fromOffset; for fromOffset (2, 2, 1) the
		// length is 3, so 1.5 is passed.
		PlayerTargetGameObjectComponent machineInfo = new PlayerTargetGameObjectComponent(machine.Hits[0].cachedBody, playerId, userId, machineId, machine.Buffer.fromOffset.magnitude * 0.5f);
		Simulation.Hardware.MachineOwnerMonoBehaviour owner = root.AddComponent<Simulation.Hardware.MachineOwnerMonoBehaviour>();
		// The machine is marked as owned by the local player and not by AI, and starts on the
		// neutral team.
		owner.SetOwnedByMe(true);
		owner.SetOwnedByAi(false);
		owner.SetOwner(playerId, machineId);
		owner.ownerTeam = TeamId.Neutral;
		Simulation.MachineStunMonoBehaviour stun = root.AddComponent<Simulation.MachineStunMonoBehaviour>();
		Simulation.Hardware.MachineRigidbodyTransformImplementor rigidbodyTransform = root.AddComponent<Simulation.Hardware.MachineRigidbodyTransformImplementor>();
		Simulation.Hardware.Movement.AudioGameObjectComponentImplementor audio = root.AddComponent<Simulation.Hardware.Movement.AudioGameObjectComponentImplementor>();
		audio.Initialise(machineObject);
		Simulation.Hardware.Movement.Thruster.ThrusterAudioComponentImplementor thrusterAudio = root.AddComponent<Simulation.Hardware.Movement.Thruster.ThrusterAudioComponentImplementor>();
		thrusterAudio.Initialise(machineId);
		MachineStunState stunState = new MachineStunState(machineId);
		FlagNotifier flagNotifier = new FlagNotifier(machineId);
		// The flag dispatcher starts out true for every spawned machine.
		flagNotifier.GetFlagDispatcher().value = true;
		SpotInfo spotInfo = new SpotInfo();
		Simulation.Hardware.RemoveEntityImplementor removeEntity = root.AddComponent<Simulation.Hardware.RemoveEntityImplementor>();
		LocalPlayerScoreComponent scoreState = new LocalPlayerScoreComponent(score);
		ThreeFlagsComponent threeFlags = new ThreeFlagsComponent();
		ProgressInfo progress = new ProgressInfo();
		Simulation.MachineInvisibilityMonoBehaviour invisibility = root.AddComponent<Simulation.MachineInvisibilityMonoBehaviour>();
		ToggleState2 toggleState = new ToggleState2();
		ProfileComponent extraState = new ProfileComponent();
		MovementState2 movementState = new MovementState2();
		MachineFunctionalState functionalState = new MachineFunctionalState();
		// By default Unity's lookup skips inactive objects and returns null when nothing matches;
		// Execute activates Root before this runs, and the result is registered even if null.
		WeaponRaycast weaponRaycast = machineObject.GetComponentInChildren<WeaponRaycast>();
		WeaponRaycastService.Register(machineId, weaponRaycast);
		Simulation.MachineInputMonoBehaviour input = root.AddComponent<Simulation.MachineInputMonoBehaviour>();
		GameEntityDescriptor descriptor = new GameEntityDescriptor(new object[]
		{
			input,
			invisibility,
			toggleState,
			owner,
			stun,
			rigidbodyTransform,
			audio,
			thrusterAudio,
			removeEntity,
			machineInfo,
			threeFlags,
			stunState,
			flagNotifier,
			extraState,
			spotInfo,
			movementState,
			progress,
			functionalState,
			scoreState
		});
		// The descriptor is wired to the machine data first, then the entity is built from it
		// under machineId.
		EntityWiring.WireFullEntity(machine, descriptor);
		EntityFactory.BuildEntity(machineId, descriptor);
	}

	/// <summary>
	/// Snaps the body to the ground, applies ColorizeHierarchy with false to the whole Root, then
	/// publishes a LoadRequest carrying the current user's name.
	/// </summary>
	private void PlaceMachine(int playerId, int userId, WeaponSessionData machine)
	{
		AlignToGround(machine.Hits[0].cachedBody, machine.Buffer);
		ViewStateService.ColorizeHierarchy(false, machine.Root);
		LoadRequest request = new LoadRequest(playerId, Authentication.User.Instance().Username, userId, true, machine, false);
		SpawnResultPublisher.RaiseRefreshed(request);
		OnSpawnCompleted(playerId, machine);
	}

	/// <summary>
	/// Sets the rigidbody's pose from the spawn message, dropped onto any surface hit on the hover
	/// layers within 16 units below the ray origin. If nothing is hit, the spawn position and
	/// rotation are used unchanged.
	/// </summary>
	private void AlignToGround(Rigidbody rigidbody, TransformPair bounds)
	{
		Quaternion rotation = _spawnMessage.rotation;
		Vector3 position = _spawnMessage.position;
		// The ray starts above the spawn point by the buffer's fromOffset.y, so ground slightly
		// above the spawn point can still be found.
		Vector3 rayOrigin = position + Vector3.up * bounds.fromOffset.y;
		Vector3 centerOfMass = rigidbody.centerOfMass;
		// The adjusted local centre ends up at bottom - 0.2 whatever its start. For example,
		// toOffset.y 1, fromOffset.y 2 and centerOfMass.y 0.7 give bottom 0, heightAboveBottom 0.7
		// and a new y of -0.2, so the body's bottom sits 0.2 above the target point.
		float bottom = bounds.toOffset.y - bounds.fromOffset.y * 0.5f;
		float heightAboveBottom = centerOfMass.y - bottom;
		// Vector3 is a struct, so only this local copy changes; the rigidbody's own centerOfMass
		// is left as it was.
		centerOfMass.y -= 0.2f + heightAboveBottom;
		RaycastHit hit;
		bool hitGround = Physics.Raycast(rayOrigin, Vector3.down, out hit, 16f, PhysicsLayers.HoverMask);
		if (hitGround)
		{
			// The spawn rotation is tilted by the rotation that takes world up onto the surface
			// normal, so the machine sits flush on slopes.
			Quaternion groundRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);
			rotation = groundRotation * rotation;
			position = hit.point;
		}
		// Subtracting the rotated local centre places that centre, not the body origin, at the
		// target point.
		rigidbody.position = position - rotation * centerOfMass;
		rigidbody.rotation = rotation;
	}
}
/// <summary>
/// A private chat channel keyed by one string; Key and Name both return that key. Subscribe ignores
/// the action and only posts the binding's message to the presenter under the key.
/// </summary>
internal sealed class KeyedEventRelay : ChatChannel
{
	public KeyedEventRelay(SocialChatPresenter presenter, string key)
	{
		_presenter = presenter;
		_key = key;
	}

	private readonly SocialChatPresenter _presenter;

	private readonly string _key;

	private bool _listening;

	public string Key()
	{
		return _key;
	}

	public string Name()
	{
		return _key;
	}

	public bool IsLoaded()
	{
		return _listening;
	}

	/// <summary>
	/// Only stores the flag that IsLoaded returns; nothing else reads it here.
	/// </summary>
	public void SetLoaded(bool listening)
	{
		_listening = listening;
	}

	public ChannelType GetChannelType()
	{
		return ChannelType.Private;
	}

	public void Subscribe(ViewBinding binding, Svelto.WeakEvents.WeakAction<ViewBinding> action)
	{
		_presenter.AddLocalMessage(_key, binding.message);
	}
}
/// <summary>
/// Accepts only PlayerNode. On Add it copies the invisible and visible transition durations of the
/// medium cloak module from the inherited weaponStats into the node; Remove does nothing.
/// </summary>
internal sealed class CloakStatsEngine : WeaponStatsLoader, Svelto.ECS.Internal.INodesEngine, Svelto.ECS.Internal.INodeEngine, IEngine
{
	public CloakStatsEngine()
	{
	}

	public Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(PlayerNode)
		};
	}

	public void Add(INode node)
	{
		PlayerNode playerNode = node as PlayerNode;
		int itemKey = ItemKeys.ToItemKey(ItemCategory.CloakModule, ItemSize.Medium);
		WeaponStatsData stats = weaponStats[itemKey];
		ApplyStats(playerNode, stats);
	}

	public void Remove(INode node)
	{
	}

	private void ApplyStats(PlayerNode node, WeaponStatsData stats)
	{
		node.Data.SetFirstControl(stats.toInvisibleDuration);
		node.Data.SetSecondControl(stats.toVisibleDuration);
	}
}
/// <summary>
/// A countdown measured by wall-clock time: Tick ignores deltaTime and uses the UtcNow difference
/// since the previous tick.
/// </summary>
internal sealed class CountdownTimer2
{
	public CountdownTimer2()
	{
		// Starting both delegates with empty lambdas keeps Invoke from running on null after added
		// listeners are removed.
		_onFinished = () =>
		{
		};
		_onProgress = remaining =>
		{
		};
		// Before Start, _remaining is double.MaxValue, so subtracting elapsed seconds cannot bring
		// it to zero and no finish fires.
		_remaining = double.MaxValue;
	}

	private Action _onFinished;

	private Action<double> _onProgress;

	private DateTime _lastTick;

	private double _remaining;

	private bool _stopped;

	public void AddFinishedListener(Action listener)
	{
		_onFinished += listener;
	}

	public void RemoveFinishedListener(Action listener)
	{
		_onFinished -= listener;
	}

	public void AddProgressListener(Action<double> listener)
	{
		_onProgress += listener;
	}

	public void RemoveProgressListener(Action<double> listener)
	{
		_onProgress -= listener;
	}

	/// <summary>
	/// Also the only way to resume after Pause or Stop: it sets a fresh duration and a fresh tick
	/// base. Start(0) finishes on the first Tick.
	/// </summary>
	public void Start(int seconds)
	{
		_stopped = false;
		_remaining = seconds;
		_lastTick = DateTime.UtcNow;
	}

	public void Pause()
	{
		_stopped = true;
	}

	public void Stop()
	{
		_stopped = true;
	}

	public void Tick(float deltaTime)
	{
		if (!_stopped)
		{
			DateTime now = DateTime.UtcNow;
			float elapsed = Convert.ToSingle((now - _lastTick).TotalSeconds);
			_lastTick = now;
			// Within this branch _stopped is false, so the check below fires exactly once, on the
			// tick that reaches zero. For Start(3) with ticks one second apart, _remaining goes 2,
			// 1, 0; the third tick stops the timer, fires finished, and then reports progress 0.
			if (_remaining > 0)
			{
				_remaining -= elapsed;
			}
			bool finished = _remaining <= 0;
			if (finished != _stopped)
			{
				_stopped = finished;
				_onFinished.Invoke();
				// The overshoot is clamped, so a remainder of 0.5 minus 0.7 seconds elapsed is
				// reported as 0, not -0.2.
				_remaining = 0;
			}
			_onProgress.Invoke(_remaining);
		}
	}
}
internal sealed class EditingInputHandler : ComponentBase3, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
	[Svelto.IoC.InjectAttribute]
	internal OverlayInstaller OverlayFactory { get; set; }

	[Svelto.IoC.InjectAttribute]
	internal ScreenNavigator ShortCutService { get; set; }

	[Svelto.IoC.InjectAttribute]
	internal IModeSwitcher ModalFeedbackService { get; set; }

	private IPaymentView _paymentView;

	public EditingInputHandler()
	{
	}

	/// <summary>
	/// Holds the shortcut mode to restore when the prompt closes; it is AllShortCuts until a prompt
	/// is first opened.
	/// </summary>
	private ShortCutMode _previousShortCutMode = ShortCutMode.AllShortCuts;

	/// <summary>
	/// Only one action runs per call, checked in the order crates, premium, quit.
	/// </summary>
	public void HandleEditingInput(AxisValueBuffer input)
	{
		if (input[EditingInputAxis.PURCHASE_CRATES] != 0f)
		{
			ShowPurchasePrompt(StringLookup.Lookup(1458704923));
		}
		else if (input[EditingInputAxis.PURCHASE_PREMIUM] != 0f)
		{
			ShowPurchasePrompt(StringLookup.Lookup(1458704897));
		}
		else if (input[EditingInputAxis.QUIT] != 0f)
		{
			ClosePurchasePrompt();
		}
	}

	/// <summary>
	/// Acts as a toggle: a call while the overlay is visible closes it instead. The mode is saved
	/// only after that check, so a second call cannot overwrite the saved mode with the blocked
	/// one.
	/// </summary>
	public void ShowPurchasePrompt(string page)
	{
		if (_paymentView != null && _paymentView.IsVisible())
		{
			ClosePurchasePrompt();
			return;
		}
		// On OSX and Linux players, if the Steam API isn't ready or its overlay is disabled, an
		// error dialog is shown and the shortcut mode is left untouched.
		if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
		{
			if (!SteamInitializer.GetInstance().IsSteamReady() || !Steamworks.SteamUtils.IsOverlayEnabled())
			{
				ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458705014)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458704980)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458705854))), null, true);
				return;
			}
		}
		_previousShortCutMode = ShortCutService.GetShortCutMode();
		ShortCutService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
		// The overlay is created once on first use and reused on later calls.
		if (_paymentView == null)
		{
			_paymentView = OverlayFactory.CreateOverlay();
		}
		_paymentView.Subscribe(new Action(ClosePurchasePrompt));
		_paymentView.SetLabel(page);
	}

	private void ClosePurchasePrompt()
	{
		// Restores the saved shortcut mode and detaches the close callback, but only while the
		// overlay is visible.
		if (_paymentView != null && _paymentView.IsVisible())
		{
			ShortCutService.SetShortCutMode(_previousShortCutMode);
			_paymentView.ShowPanel();
			_paymentView.Unsubscribe(new Action(ClosePurchasePrompt));
		}
	}
}
internal sealed class FriendStatusEventHandler : SocialEventHandlerBase<Friend, IList<Friend>>, FriendAddedEvent, IClanEventHandlerTyped<Friend, IList<Friend>>, IEventSource
{
	public FriendStatusEventHandler()
	{
	}

	public override SocialServiceLayer.Photon.SocialEventCode GetEventCode()
	{
		return SocialServiceLayer.Photon.SocialEventCode.FriendStatusUpdate;
	}

	/// <summary>
	/// Parameters 1, 2 and 3 carry the friend name, online flag and invite status; the direct casts
	/// throw if a value has another type.
	/// </summary>
	protected override void HandleEvent(EventData eventData)
	{
		string friendName = (string)eventData.Parameters[1];
		bool isOnline = (bool)eventData.Parameters[2];
		FriendInviteStatus inviteStatus = (FriendInviteStatus)eventData.Parameters[3];
		Friend friend;
		if (SessionCache.friends != null)
		{
			// Matching is by exact name, and only the first match is updated. An unknown name is
			// appended, and a null cache is replaced by a new one-element list.
			friend = SessionCache.friends.Find((candidate) => candidate.Name == friendName);
			if (friend != null)
			{
				friend.InviteStatus = inviteStatus;
				friend.IsOnline = isOnline;
			}
			else
			{
				friend = new Friend(friendName, inviteStatus);
				friend.IsOnline = isOnline;
				SessionCache.friends.Add(friend);
			}
		}
		else
		{
			friend = new Friend(friendName, inviteStatus);
			friend.IsOnline = isOnline;
			List<Friend> friends = new List<Friend>();
			friends.Add(friend);
			SessionCache.friends = friends;
		}
		// AsReadOnly wraps the live cache list, so listeners see later changes to it but cannot
		// modify it.
		Dispatch(friend, SessionCache.friends.AsReadOnly());
	}
}
internal struct MenuEntryData
{
	public readonly string Name;
	public readonly string Description;
	public readonly ItemSource Source;

	public MenuEntryData(string name, string description, ItemSource source)
	{
		Name = name;
		Description = description;
		Source = source;
	}
}
/// <summary>
/// Tracks only remote players. Squad members whose ammo category is not TeslaRam are ticked, and
/// per-player firing state comes from EntityNode3 nodes.
/// </summary>
internal sealed class ThrusterStateEngine : WeaponSpreadController, Svelto.Ticker.Legacy.ITickable, Svelto.ECS.Internal.INodesEngine, Svelto.Ticker.Legacy.ITickableBase, Svelto.ECS.Internal.INodeEngine, IEngine
{
	private Svelto.DataStructures.FasterList<SquadMemberNode> _squadMembers = new Svelto.DataStructures.FasterList<SquadMemberNode>();

	private Dictionary<int, ThrusterStateEngine.ThrusterState> _thrusterStates = new Dictionary<int, ThrusterStateEngine.ThrusterState>();

	Type[] Svelto.ECS.Internal.INodesEngine.AcceptedNodes()
	{
		return new Type[]
		{
			typeof(SquadMemberNode),
			typeof(EntityNode3)
		};
	}

	public void Add(INode node)
	{
		if (node is SquadMemberNode)
		{
			SquadMemberNode member = node as SquadMemberNode;
			if (!member.Visibility.IsLocalPlayer())
			{
				if (member.Ammo.GetItemCategory() != ItemCategory.TeslaRam)
				{
					_squadMembers.Add(member);
				}
			}
		}
		else if (node is EntityNode3)
		{
			EntityNode3 entity = node as EntityNode3;
			if (!entity.bodyData.IsLocalPlayer())
			{
				// Dictionary.Add throws if a second EntityNode3 arrives for the same player id.
				_thrusterStates.Add(entity.bodyData.GetPlayerId(), new ThrusterStateEngine.ThrusterState(entity.inputSource));
			}
		}
	}

	public void Remove(INode node)
	{
		if (node is SquadMemberNode)
		{
			SquadMemberNode member = node as SquadMemberNode;
			_squadMembers.UnorderedRemove(member);
		}
		else if (node is EntityNode3)
		{
			EntityNode3 entity = node as EntityNode3;
			_thrusterStates.Remove(entity.bodyData.GetPlayerId());
		}
	}

	void Svelto.Ticker.Legacy.ITickable.Tick(float deltaTime)
	{
		for (int i = 0; i < _squadMembers.Count; i++)
		{
			SquadMemberNode member = _squadMembers[i];
			// The indexer throws if no EntityNode3 was added for this member's player id, so that
			// node must arrive before the member is ticked.
			ThrusterStateEngine.ThrusterState state = _thrusterStates[member.Visibility.GetPlayerId()];
			bool firing = state.GetInput().fire1 > 0f;
			// UpdateAccuracy runs before UpdateFiring, so on the frame firing begins it still
			// receives the previous start time, which is 0 before any firing.
			UpdateAccuracy(member, firing, state.GetFireStartTime());
			state.UpdateFiring(firing);
		}
	}

	private sealed class ThrusterState
	{
		public ThrusterState(AnalogInputSource input)
		{
			SetInput(input);
		}

		private AnalogInputSource _input;

		private bool _wasFiring;

		private float _fireStartTime;

		public AnalogInputSource GetInput()
		{
			return _input;
		}

		private void SetInput(AnalogInputSource input)
		{
			_input = input;
		}

		public bool WasFiring()
		{
			return _wasFiring;
		}

		public void SetWasFiring(bool wasFiring)
		{
			_wasFiring = wasFiring;
		}

		public float GetFireStartTime()
		{
			return _fireStartTime;
		}

		public void SetFireStartTime(float time)
		{
			_fireStartTime = time;
		}

		/// <summary>
		/// Records Time.time only on the rising edge. With fire held from t=5 to t=7, the start
		/// time stays 5; a new press at t=9 sets it to 9.
		/// </summary>
		public void UpdateFiring(bool firing)
		{
			if (firing)
			{
				if (!WasFiring())
				{
					SetFireStartTime(Time.time);
					SetWasFiring(true);
				}
			}
			else
			{
				SetWasFiring(false);
			}
		}
	}
}
/// <summary>
/// Every subclass gets priority 1 and a RetryCount of 0, whatever retries value went to the base
/// constructor.
/// </summary>
internal abstract class ServerActionCommand : PhotonCommandBase
{
	public ServerActionCommand(string serviceName, string operationName, int retries) : base(serviceName, operationName, retries)
	{
		// Registers a no-op alternative behaviour, paired with a looked-up string, with the server
		// error state for every instance created.
		ServerErrorState.SetAlternativeBehaviour(new Action(() =>
		{
		}), StringLookup.Lookup(1458747609));
	}

	protected override short Priority()
	{
		return 1;
	}

	protected override byte RetryCount()
	{
		return 0;
	}

	/// <summary>
	/// Execute sends nothing directly; it wraps this command in a ServiceRegistration and registers
	/// it with the shared instance.
	/// </summary>
	public override void Execute()
	{
		SharedState.GetInstance().Register(new ServiceRegistration(this));
	}
}
internal sealed class AltimeterSpawner : ProtocolOperationBase
{
	public AltimeterSpawner() : base()
	{
	}

	protected override int GetCategory()
	{
		return 2;
	}

	/// <summary>
	/// Does nothing unless the body has at least one CubeAltimeter among its children. Otherwise it
	/// starts the inherited sampling at the given height and then builds the HUD linked to this
	/// object.
	/// </summary>
	internal void AttachAltimeter(Rigidbody rigidbody, Svelto.Ticker.Legacy.ITicker ticker, float height, Svelto.Factories.IGameObjectFactory factory, ConfigProvider config)
	{
		CubeAltimeter[] altimeters = rigidbody.GetComponentsInChildren<CubeAltimeter>();
		if (altimeters.Length == 0)
		{
			return;
		}
		StartSampling(rigidbody, height, ticker);
		CreateHud(factory, config);
	}

	private void CreateHud(Svelto.Factories.IGameObjectFactory factory, ConfigProvider config)
	{
		GameObject hudObject = factory.Build(StringLookup.Lookup(1458736971));
		AltimeterHud hud = hudObject.GetComponent<AltimeterHud>();
		hud.SetAltimeterManager(this, config);
	}
}
internal sealed class RequestCapturePointsCommand : Svelto.Command.Dispatcher.IDispatchableCommand
{
	[Svelto.IoC.InjectAttribute]
	public INetworkCommandDispatcher EventDispatcher { private get; set; }

	public void Execute()
	{
		// Sends the capture-point request through the network dispatcher with an empty message.
		EventDispatcher.DispatchCommandOne(NetworkEvent.RequestCapturePoints, new MessageBase());
	}
}
internal sealed class CubeTypeEntry2
{
	/// <summary>
	/// Pairs a cube type with a count; the count is unsigned, so it cannot go negative.
	/// </summary>
	public CubeTypeID CubeType;

	public uint Count;
}
/// <summary>
/// Immutable address, port and config, set once in the constructor.
/// </summary>
internal sealed class NetworkConnectionInfo
{
	public readonly string Address;
	public readonly int Port;
	public readonly NetworkConfig Config;

	public NetworkConnectionInfo(string address, int port, NetworkConfig config)
	{
		Address = address;
		Port = port;
		Config = config;
	}
}
