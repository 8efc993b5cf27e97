/// <summary>
/// Groups small, separate pieces of a game client: an immutable snapshot struct, HUD screen states,
/// injectable commands, ECS node types, chat and service handlers, and TrackSimulationEngine, which
/// animates tracked vehicles. TrackSimulationEngine shares per-node state between its two ticks.
/// PhysicsTick raycasts suspension items and turns root movement into a signed trackSpeed, then
/// scrolls the track texture. Tick reads that trackSpeed to spin wheels. PurchaseCommand runs a
/// coroutine that checks a slot limit, sends a purchase request and refreshes the garage, hiding
/// its loading screen on every exit path.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 1)]
struct StateSnapshot
{
	private Byte3 tag;

	private ColorSchemeData data;

	private byte level;

	private byte phase;

	private bool isActive;

	/// <summary>
	/// Values pass through private setters, so a snapshot cannot change after it is built.
	/// </summary>
	public StateSnapshot(Byte3 tag, ColorSchemeData data, byte level, byte phase, bool isActive)
	{
		// A struct constructor must definitely assign every field before it can call instance
		// methods like the setters below, and this line zeroes them all first.
		this = default(StateSnapshot);
		this.SetTag(tag);
		this.SetData(data);
		this.SetLevel(level);
		this.SetPhase(phase);
		this.SetIsActive(isActive);
	}
	public Byte3 GetTag()
	{
		return this.tag;
	}
	private void SetTag(Byte3 a)
	{
		this.tag = a;
	}
	public ColorSchemeData GetData()
	{
		return this.data;
	}
	private void SetData(ColorSchemeData a)
	{
		this.data = a;
	}
	public byte GetLevel()
	{
		return this.level;
	}
	private void SetLevel(byte a)
	{
		this.level = a;
	}
	public byte GetPhase()
	{
		return this.phase;
	}
	private void SetPhase(byte a)
	{
		this.phase = a;
	}
	public bool GetIsActive()
	{
		return this.isActive;
	}
	private void SetIsActive(bool a)
	{
		this.isActive = a;
	}
}
class TestModeScreen : FrameworkFlag, IHudState, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Filled by the injection container through the public setter; the getter is private, so only
	/// this class reads it.
	/// </summary>
	[Svelto.IoC.Inject]
	public WorldSwitchController Dispatcher
	{
		private get
		{
			return this.dispatcher;
		}
		set
		{
			this.dispatcher = value;
		}
	}

	private WorldSwitchController dispatcher;
	[Svelto.IoC.Inject]
	public Svelto.Command.ICommandFactory CommandFactory
	{
		protected get
		{
			return this.commandFactory;
		}
		set
		{
			this.commandFactory = value;
		}
	}

	private Svelto.Command.ICommandFactory commandFactory;
	[Svelto.IoC.Inject]
	public ScreenNavigator ScreenManager
	{
		private get
		{
			return this.screenManager;
		}
		set
		{
			this.screenManager = value;
		}
	}

	private ScreenNavigator screenManager;
	[Svelto.IoC.Inject]
	public StartupFlow GameState
	{
		protected get
		{
			return this.gameState;
		}
		set
		{
			this.gameState = value;
		}
	}

	private StartupFlow gameState;
	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.TestMode;
	}
	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}
	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyEsc;
	}
	public bool IsFirstHudVisible()
	{
		return false;
	}
	public bool IsSecondHudVisible()
	{
		return false;
	}
	public void SetOwner(bool a)
	{
	}
	public bool IsThirdHudVisible()
	{
		return false;
	}
	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Default;
	}
	public bool IsSynced()
	{
		return false;
	}
	/// <summary>
	/// Starts test mode and reports Shown only when the startup check passes; otherwise nothing
	/// runs and NotShown is returned.
	/// </summary>
	public virtual ScreenResult GetSyncState()
	{
		if (this.GameState.CheckStartup())
		{
			this.StartTestMode();
			return ScreenResult.Shown;
		}
		return ScreenResult.NotShown;
	}
	public bool IsOwner()
	{
		return true;
	}
	protected void StartTestMode()
	{
		// The options carry a looked-up name, three false flags and the TestMode game type, and
		// are injected into a freshly built TestModeCommand that runs at once.
		MatchOptions options = new MatchOptions(StringLookup.Lookup(1458756976), false, false, false, GameModeType.TestMode);
		this.CommandFactory.Build<TestModeCommand>().Inject(options).Execute();
	}
}
sealed class HealAssistCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand
{
	[Svelto.IoC.Inject]
	public InGameStatTracker HealthService
	{
		private get
		{
			return this.healthService;
		}
		set
		{
			this.healthService = value;
		}
	}

	private InGameStatTracker healthService;
	private ByteValueMessage message;
	public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency)
	{
		// The cast uses `as`, so any dependency that is not a ByteValueMessage leaves message null
		// and Execute would then throw.
		this.message = (dependency as ByteValueMessage);
		return this;
	}
	public void Execute()
	{
		// Adds one HealAssist count for the id carried by the message.
		this.HealthService.RecordStat(this.message.GetValue(), InGameStatId.HealAssist, 1);
	}
}
sealed class EntityNode10 : Svelto.ECS.NodeWithID
{
	public WeaponConfig body;
	public ModuleEquipEvent equipEvent;
	public IActivatable owner;
}
sealed class ClientUnregisterHandler : ToggleInput, ICharacterInputListener, Svelto.ES.Legacy.IComponent
{
	[Svelto.IoC.Inject]
	public INetworkCommandDispatcher Observer
	{
		private get
		{
			return this.observer;
		}
		set
		{
			this.observer = value;
		}
	}

	private INetworkCommandDispatcher observer;
	[Svelto.IoC.Inject]
	public Svelto.DataStructures.WeakReference<Svelto.ES.Legacy.IEntitySystemContext> Context
	{
		private get
		{
			return this.context;
		}
		set
		{
			this.context = value;
		}
	}

	private Svelto.DataStructures.WeakReference<Svelto.ES.Legacy.IEntitySystemContext> context;
	public void OnConnectionChanged(bool a)
	{
		// Only a true argument acts; false is ignored.
		if (a)
		{
			this.Observer.DispatchCommandOne(RCNetwork.Events.NetworkEvent.ClientUnregistered, new MessageBase());
			// Removing itself from the context after dispatching stops later connection changes
			// from reaching it, so the unregister event is sent at most once per registration.
			this.Context.Target.RemoveComponent(this);
		}
	}
}
sealed class EventObserver : Svelto.Observer.IntraNamespace.Observer<SpawnDescriptor>
{
	public EventObserver(ClanSeasonObservable observable) : base(observable)
	{
	}
}
sealed class AIBotNode3 : Svelto.ECS.NodeWithID
{
	public Simulation.SinglePlayer.AlignmentRectifier.IAIBotNameComponent botName;
	public IAlignmentRectifierListener botState;
}
struct TextureEntry
{
	public readonly UnityEngine.Texture2D texture;

	public readonly string label;

	public TextureEntry(UnityEngine.Texture2D a, string b)
	{
		this.texture = a;
		this.label = b;
	}
}
sealed class PlayerNode17 : Svelto.ECS.NodeWithID
{
	public WeaponConfig body;
	public ModuleEquipEvent position;
	public PlayerAudioData vehicle;
	public MovementData2 inventory;
	public IActivatable owner;
}
sealed class MatchNode : Svelto.ECS.NodeWithID
{
	public PositionComponent session;
	public CubeInfoSource ruleset;
	public IItemHolder timer;
	public ProjectileMotion scoreboard;
	public ShotStats roster;
	public IDualRange chatChannel;
	public IRangeSetting lobby;
	public ActivationStateComponent playerLink;
	public IExplosionSettings spawnPoints;
	public IItemHolder economy;
	public HitEvents eventLog;
	public IGravitySource matchmaker;
	public DamageProfile rewards;
	public die dieRoll;
}
sealed class SanctionEventReceiver : ChatEventHandlerBase<LogEntry>, ISanctionEventHandler, IDataReceiver<LogEntry>, IEventSource
{
	public override ChatServiceLayer.Photon.ChatEventCode EventCode()
	{
		return ChatServiceLayer.Photon.ChatEventCode.Sanction;
	}
	protected override void HandleEvent(ExitGames.Client.Photon.EventData a)
	{
		System.Collections.Generic.Dictionary<byte, object> parameters = a.Parameters;
		// Keys 2, 9 and 8 are read through the dictionary indexer, so an event missing any of them
		// throws instead of producing an entry.
		string message = (string)parameters[(byte)2];
		LogSource source = (LogSource)parameters[(byte)9];
		// Parsing with the invariant culture makes the timestamp format independent of the
		// client's locale settings.
		System.DateTimeOffset time = System.DateTimeOffset.Parse((string)parameters[(byte)8], System.Globalization.CultureInfo.InvariantCulture);
		System.Nullable<int> duration = default(System.Nullable<int>);
		// Key 11 is optional; without it the entry's duration stays null.
		if (parameters.ContainsKey((byte)11))
		{
			duration = (int)parameters[(byte)11];
		}
		LogEntry entry = new LogEntry(source, message, time, duration);
		this.Dispatch(entry);
	}
}
/// <summary>
/// Both ticks skip nodes flagged offScreen. PhysicsTick must run for trackSpeed and rpm to be
/// fresh, and Tick then uses the last stored trackSpeed for wheel rotation.
/// </summary>
sealed class TrackSimulationEngine : Svelto.Ticker.Legacy.ITickable, Svelto.Ticker.Legacy.IPhysicallyTickable, Svelto.ECS.IQueryableNodeEngine, Svelto.Ticker.Legacy.ITickableBase, Svelto.ECS.IEngine
{
	private Svelto.ECS.IEngineNodeDB engineNodeDB;
	/// <summary>
	/// Each Raycast writes its hit into this field, and the value is read within the same
	/// UpdateSuspension call.
	/// </summary>
	private UnityEngine.RaycastHit raycastHit;
	private Svelto.ECS.IEngineNodeDB GetNodesDB()
	{
		return this.engineNodeDB;
	}
	public Svelto.ECS.IEngineNodeDB nodesDB
	{
		set
		{
			this.engineNodeDB = value;
		}
	}

	public void PhysicsTick(float a)
	{
		Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ECS.INode, TrackSimulationNode> nodes = this.GetNodesDB().QueryNodes<TrackSimulationNode>();
		for (int i = 0; i < nodes.Count; i++)
		{
			TrackSimulationNode node = nodes[i];
			// Off-screen nodes skip this block, so previousPos keeps its last on-screen value and
			// the first tick back measures the whole displacement since then.
			if (!node.ajds.offScreen)
			{
				Simulation.TrackSuspensionItem[] suspensionItems = node.ajdj.suspensionItems;
				for (int j = 0; j < suspensionItems.Length; j++)
				{
					Simulation.TrackSuspensionItem suspensionItem = suspensionItems[j];
					this.UpdateSuspension(node, suspensionItem);
				}
				UnityEngine.Transform rootTransform = node.ajdh.Transform;
				UnityEngine.Vector3 position = rootTransform.position;
				UnityEngine.Vector3 delta = position - node.ajdo.previousPos;
				// The sign of the movement's projection on the machine's forward axis makes
				// backward motion negative; Mathf.Sign returns 1 for zero.
				float direction = UnityEngine.Mathf.Sign(UnityEngine.Vector3.Dot(delta, node.ajdr.machineRoot.transform.forward));
				// Speed is distance over the physics step: moving 0.5 forward over a 0.02 step
				// gives 25, and the same move backward gives -25.
				node.ajdm.trackSpeed = direction * delta.magnitude / a;
				// Stored before UpdateTrackScroll so the next physics tick measures from this
				// position.
				node.ajdo.previousPos = position;
				this.UpdateTrackScroll(node);
			}
		}
	}
	public void Tick(float a)
	{
		Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ECS.INode, TrackSimulationNode> nodes = this.GetNodesDB().QueryNodes<TrackSimulationNode>();
		for (int i = 0; i < nodes.Count; i++)
		{
			TrackSimulationNode node = nodes[i];
			if (!node.ajds.offScreen)
			{
				// Wheel spin uses the trackSpeed stored by the most recent PhysicsTick for this
				// node.
				Simulation.WheelSpinItem[] spinningItems = node.ajdi.spinningItems;
				for (int j = 0; j < spinningItems.Length; j++)
				{
					Simulation.WheelSpinItem spinItem = spinningItems[j];
					this.UpdateWheelSpin(node, spinItem);
				}
				Simulation.TrackSuspensionItem[] suspensionItems = node.ajdj.suspensionItems;
				for (int k = 0; k < suspensionItems.Length; k++)
				{
					// Items without a look-at component are skipped.
					SuspensionLookAt lookAt = suspensionItems[k].auel;
					if (lookAt != null)
					{
						lookAt.UpdateRotation();
					}
				}
			}
		}
	}
	private void UpdateSuspension(TrackSimulationNode a, Simulation.TrackSuspensionItem b)
	{
		// With no hit, the full raycastDist is used, so the item sits at maximum extension.
		float distance = b.raycastDist;
		// The ray starts at raycastingObj, points along its local down and is limited to
		// raycastDist and the node's raycastLayer mask.
		bool hit = UnityEngine.Physics.Raycast(b.raycastingObj.position, -b.raycastingObj.up, out this.raycastHit, b.raycastDist, a.ajdl.raycastLayer);
		if (hit)
		{
			distance = this.raycastHit.distance;
		}
		// Items without a transform still raycast, but nothing is moved.
		if (b.transform != null)
		{
			UnityEngine.Vector3 origin = b.raycastingObj.position;
			// The item is moved along the ray direction by the measured distance, onto the
			// ground contact when the ray hits.
			UnityEngine.Vector3 direction = -b.raycastingObj.up;
			UnityEngine.Vector3 target = origin + direction * distance;
			b.transform.position = target;
		}
	}
	private void UpdateTrackScroll(TrackSimulationNode a)
	{
		Simulation.TrackScrollItem trackScroll = a.ajdk.trackScroll;
		// Refreshes rpm from the current trackSpeed before it is sampled below.
		this.UpdateTrackRpm(a);
		float rpm = a.ajdp.rpm;
		float averageRpm = rpm;
		// When numberFramesToAvg is zero or less, the raw rpm is used and the queue is left
		// untouched.
		if (trackScroll.numberFramesToAvg > 0)
		{
			trackScroll.aueh.Enqueue(rpm);
			// Keeps only the newest numberFramesToAvg samples: with a limit of 3 and samples 60,
			// 90, 120, a fourth sample pushes out 60.
			while (trackScroll.aueh.Count > trackScroll.numberFramesToAvg)
			{
				trackScroll.aueh.Dequeue();
			}
			averageRpm = 0f;
			System.Collections.Generic.Queue<float>.Enumerator enumerator = trackScroll.aueh.GetEnumerator();
			while (enumerator.MoveNext())
			{
				float sample = enumerator.Current;
				averageRpm += sample;
			}
			// The queue was just enqueued, so Count is at least one and the division is defined;
			// samples 60, 90, 120 average to 90.
			averageRpm /= trackScroll.aueh.Count;
		}
		// Dividing rpm by 60 gives revolutions per second, and multiplying by deltaTime gives
		// revolutions this frame. At 90 rpm, both scales 1 and deltaTime 0.02, the offset grows by
		// 0.03.
		trackScroll.auef += averageRpm * trackScroll.scrollScale * a.ajdq.wheelScrollScale * UnityEngine.Time.deltaTime / 60f;
		UnityEngine.Renderer renderer = trackScroll.aueg;
		UnityEngine.Vector2 offset = new UnityEngine.Vector2(0f, trackScroll.auef);
		// Only the V coordinate of the main texture moves; the accumulated auef is never wrapped.
		renderer.material.mainTextureOffset = offset;
	}
	private void UpdateWheelSpin(TrackSimulationNode a, Simulation.WheelSpinItem b)
	{
		// The wheel's own aues size is used here, not the track's, so wheels of different size
		// turn at different rates for the same trackSpeed.
		float angle = this.GetWheelRpm(b, a.ajdm.trackSpeed);
		// Converts rpm to degrees this frame: 60 rpm with scales 1 and deltaTime 0.02 gives 60 ×
		// 360 × 0.02 / 60 = 7.2 degrees.
		angle *= a.ajdk.trackScroll.scrollScale * a.ajdq.wheelScrollScale * 360f * UnityEngine.Time.deltaTime / 60f;
		// auer and spinScale further scale the angle per item; a negative product reverses the
		// turn.
		angle *= b.auer * b.spinScale;
		b.spinningTransform.Rotate(b.axis, angle, UnityEngine.Space.Self);
	}
	private void UpdateTrackRpm(TrackSimulationNode a)
	{
		float trackSpeed = a.ajdm.trackSpeed;
		// auee is multiplied by 2π to give the circumference. With auee 0.5 and trackSpeed 6.2832,
		// that is 2 revolutions per second, so rpm is 120.
		float circumference = a.ajdk.trackScroll.auee * 3.1415927f * 2f;
		float revolutions = trackSpeed / circumference;
		a.ajdp.rpm = 60f * revolutions;
	}
	/// <summary>
	/// Uses the same circumference-to-rpm formula as UpdateTrackRpm, but with the wheel item's aues
	/// and the speed passed in.
	/// </summary>
	private float GetWheelRpm(Simulation.WheelSpinItem a, float b)
	{
		float circumference = a.aues * 3.1415927f * 2f;
		float revolutions = b / circumference;
		return 60f * revolutions;
	}
}
sealed class ApplicationContextProvider
{
	public IChatConnection GetContext()
	{
		return SharedState.GetInstance().GetStoreAsJson();
	}
}
sealed class SessionResetCommand : Svelto.Command.IInjectableCommand<MatchOptions>, Svelto.Command.ICommand
{
	[Svelto.IoC.Inject]
	internal WorldSwitchController SessionService
	{
		private get
		{
			return this.sessionService;
		}
		set
		{
			this.sessionService = value;
		}
	}

	private WorldSwitchController sessionService;
	[Svelto.IoC.Inject]
	internal ElapsedTimer SaveService
	{
		private get
		{
			return this.saveService;
		}
		set
		{
			this.saveService = value;
		}
	}

	private ElapsedTimer saveService;
	private MatchOptions options;
	public Svelto.Command.ICommand Inject(MatchOptions options)
	{
		this.options = options;
		return this;
	}
	/// <summary>
	/// The session is started before the timer is marked.
	/// </summary>
	public void Execute()
	{
		this.SessionService.StartFromSession(this.options);
		this.SaveService.Mark();
	}
}
sealed class OperationResultRequest : CachedOperation<ProfileData2>, IUpdateRequest, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<ProfileData2>, Svelto.Tasks.ITask, Svelto.Tasks.IAbstractTask
{
	/// <summary>
	/// False until a response has been read.
	/// </summary>
	private bool done;
	public OperationResultRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458806994), 3)
	{
		// An empty delegate is registered as the alternative behaviour, so choosing that path does
		// nothing.
		System.Action alternativeBehaviour = delegate
		{
		};
		serviceBehaviour.SetAlternativeBehaviour(alternativeBehaviour, StringLookup.Lookup(1458747609));
	}
	public bool isDone
	{
		get
		{
			return this.done;
		}
	}
	private void SetDone(bool a)
	{
		this.done = a;
	}
	protected override ExitGames.Client.Photon.OperationRequest BuildOperationRequest()
	{
		return new ExitGames.Client.Photon.OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new System.Collections.Generic.Dictionary<byte, object>()
		};
	}
	protected override byte GetOperationCode()
	{
		return (byte)138;
	}
	protected override ProfileData2 ReadResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		System.Collections.Generic.Dictionary<byte, object> parameters = response.Parameters;
		// The profile is built from the hashtable under key 159; a response without it throws at
		// the dictionary indexer.
		ExitGames.Client.Photon.Hashtable table = (ExitGames.Client.Photon.Hashtable)parameters[(byte)159];
		ProfileData2 profile = new ProfileData2(table);
		this.SetDone(true);
		return profile;
	}
	/// <summary>
	/// Clears the cached response held by the base class.
	/// </summary>
	void IUpdateRequest.Execute4()
	{
		this.ClearCachedResponse();
	}
}
class TopBarScreen : IHudState, CompositionRoot3, Svelto.ES.Legacy.IComponent
{
	[Svelto.IoC.Inject]
	internal ScreenNavigator ScreenService
	{
		private get
		{
			return this.screenService;
		}
		set
		{
			this.screenService = value;
		}
	}

	private ScreenNavigator screenService;
	protected Mothership.TopBar topBar;
	protected Mothership.TopBarBuildMode topBarBuildMode;
	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.TopBar;
	}
	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.Default;
	}
	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.AllShortCuts;
	}
	public bool IsFirstHudVisible()
	{
		return true;
	}
	public bool IsSecondHudVisible()
	{
		return false;
	}
	public void SetOwner(bool a)
	{
	}
	public bool IsThirdHudVisible()
	{
		return false;
	}
	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Default;
	}
	/// <summary>
	/// Shows the bar and then runs the OnEntered hook, which subclasses may override; the screen is
	/// always reported as shown.
	/// </summary>
	public virtual ScreenResult GetSyncState()
	{
		this.topBar.Show();
		this.OnEntered();
		return ScreenResult.Shown;
	}
	/// <summary>
	/// Registers this instance as the only screen in a one-element array.
	/// </summary>
	public void Push()
	{
		this.ScreenService.RegisterScreens(new IHudState[] { this });
	}
	public virtual void OnEntered()
	{
	}
	public void SetTopBarBuildMode(Mothership.TopBarBuildMode a)
	{
		this.topBarBuildMode = a;
		a.Build();
	}
	public Mothership.TopBar GetTopBar()
	{
		return this.topBar;
	}
	public void Show()
	{
		this.topBar.Show();
	}
	public void Hide()
	{
		this.topBar.Hide();
	}
	public void SetTopBar(Mothership.TopBar a)
	{
		this.topBar = a;
		a.Build();
	}
	public bool IsOwner()
	{
		// Besides answering true, this call hides the top bar as a side effect.
		this.topBar.Hide();
		return true;
	}
	public bool IsSynced()
	{
		// Before SetTopBar has been called there is no bar, and the screen reports not synced
		// instead of throwing.
		if (this.topBar == null)
		{
			return false;
		}
		return this.topBar.IsActive();
	}
	/// <summary>
	/// BuildMode only shows the build-mode bar; every other style hides it and passes the style to
	/// the normal bar. Both SetTopBar and SetTopBarBuildMode must be called before this.
	/// </summary>
	public void SetStyle(TopBarStyle a)
	{
		if (a == TopBarStyle.BuildMode)
		{
			this.topBarBuildMode.Show();
		}
		else
		{
			this.topBarBuildMode.Hide();
			this.topBar.SetDisplayStyle(a);
		}
	}
}
sealed class PurchaseCommand : Svelto.Command.IInjectableCommand<int>, Svelto.Command.ICommand
{
	[Svelto.IoC.Inject]
	internal GarageMediator Wallet
	{
		private get
		{
			return this.wallet;
		}
		set
		{
			this.wallet = value;
		}
	}

	private GarageMediator wallet;
	[Svelto.IoC.Inject]
	internal LoadingScreenController LoadingScreen
	{
		private get
		{
			return this.loadingScreen;
		}
		set
		{
			this.loadingScreen = value;
		}
	}

	private LoadingScreenController loadingScreen;
	[Svelto.IoC.Inject]
	internal Svelto.ServiceLayer.IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	private Svelto.ServiceLayer.IServiceRequestFactory requestFactory;
	[Svelto.IoC.Inject]
	internal RobotShopDialogPresenter Inventory
	{
		private get
		{
			return this.inventory;
		}
		set
		{
			this.inventory = value;
		}
	}

	private RobotShopDialogPresenter inventory;
	[Svelto.IoC.Inject]
	internal ScreenNavigator ScreenService
	{
		private get
		{
			return this.screenService;
		}
		set
		{
			this.screenService = value;
		}
	}

	private ScreenNavigator screenService;
	[Svelto.IoC.Inject]
	internal IVoxelGrid PlayerStats
	{
		private get
		{
			return this.playerStats;
		}
		set
		{
			this.playerStats = value;
		}
	}

	private IVoxelGrid playerStats;
	private int slotId;
	/// <summary>
	/// Inject must be called first to set slotId; the purchase then runs as a coroutine on the
	/// shared TaskRunner.
	/// </summary>
	public void Execute()
	{
		TaskRunner.Instance.Run(this.PurchaseRoutine(this.slotId));
	}
	public Svelto.Command.ICommand Inject(int slotId)
	{
		this.slotId = slotId;
		return this;
	}
	private System.Collections.IEnumerator PurchaseRoutine(int slotId)
	{
		this.LoadingScreen.Show(StringLookup.Lookup(1458702995), false);
		CostRequest costRequest = this.RequestFactory.Create<CostRequest>();
		TaskService<uint> costTask = new TaskService<uint>(costRequest);
		// Waits for the cost request, with callbacks that show and hide the same loading message
		// around it.
		yield return new TaskWaitSequence(costTask, () => this.LoadingScreen.Show(StringLookup.Lookup(1458702995), false), () => this.LoadingScreen.Hide(StringLookup.Lookup(1458702995))).GetEnumerator();
		// A voxel count of zero or less stops the purchase with an error dialog before the slot
		// limit is read.
		if (this.PlayerStats.GetVoxelCount() <= 0)
		{
			this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
			ErrorReporter.pdg(new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707711)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458707685))), null, true);
			yield break;
		}
		uint slotLimit = costTask.result;
		// The cost result serves as the slot limit: with a limit of 5 and 5 slots already held,
		// the too-many-slots dialog appears and no request is sent.
		if (this.Wallet.GetSlotCount() >= slotLimit)
		{
			this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
			this.ShowTooManySlots(slotLimit);
			yield break;
		}
		IPhotonRequest8 purchaseRequest = this.RequestFactory.Create<IPhotonRequest8, int>(slotId);
		TaskService purchaseTask = new TaskService((Svelto.ServiceLayer.IAnswerOnComplete)purchaseRequest);
		yield return purchaseTask;
		if (!purchaseTask.succeeded)
		{
			this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
			// Error code 18 from the server reuses the too-many-slots dialog; every other failure
			// goes to the generic error reporter.
			if (purchaseTask.behaviour.errorCode == 18)
			{
				this.ShowTooManySlots(slotLimit);
			}
			else
			{
				ErrorReporter.pdf(purchaseTask.behaviour);
			}
			yield break;
		}
		// Waits for the garage reload to finish before refreshing the view and ending editing, so
		// the view shows the new slot.
		yield return this.Wallet.ReloadRoutineFactory();
		this.Wallet.RefreshGarageView();
		this.Wallet.FinishEditing();
		this.LoadingScreen.Hide(StringLookup.Lookup(1458702995));
	}
	/// <summary>
	/// The limit is written into the localized text by replacing a looked-up placeholder with its
	/// decimal form.
	/// </summary>
	private void ShowTooManySlots(uint limit)
	{
		this.Inventory.ShowTooManySlotsDialog(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458707662), StringLookup.Lookup(1458707597), limit.ToString()));
	}
}
static class PairLookup
{
	private static System.Collections.Generic.Dictionary<string, string> pairs;
	/// <summary>
	/// Dictionary.Add throws on a duplicate key, so if any two looked-up keys were equal, the type
	/// initializer would fail and PairLookup would be unusable.
	/// </summary>
	static PairLookup()
	{
		System.Collections.Generic.Dictionary<string, string> table = new System.Collections.Generic.Dictionary<string, string>();
		table.Add(StringLookup.Lookup(1458767840), StringLookup.Lookup(1458767829));
		table.Add(StringLookup.Lookup(1458767679), StringLookup.Lookup(1458767641));
		table.Add(StringLookup.Lookup(1458767619), StringLookup.Lookup(1458767735));
		table.Add(StringLookup.Lookup(1458767717), StringLookup.Lookup(1458767692));
		table.Add(StringLookup.Lookup(1458767529), StringLookup.Lookup(1458767517));
		table.Add(StringLookup.Lookup(1458767503), StringLookup.Lookup(1458767606));
		table.Add(StringLookup.Lookup(1458767561), StringLookup.Lookup(1458757407));
		table.Add(StringLookup.Lookup(1458767421), StringLookup.Lookup(1458767396));
		pairs = table;
	}
	/// <summary>
	/// Returns the same shared dictionary on every call, so a change made by one caller is seen by
	/// all.
	/// </summary>
	public static System.Collections.Generic.Dictionary<string, string> GetPairs()
	{
		return pairs;
	}
}
