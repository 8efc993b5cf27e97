/*
 * Sets up a battle game context and defines small types that context and its services use.
 * CompositionRoot2 overrides GameContextBase hooks: it binds services into the container, builds
 * shared observables with their observers, injects engines and adds them to the engines root and
 * ticker, then builds views and listeners. The other types are the parts those services use:
 * fluent commands filled in and then run, Photon requests that build or parse parameter
 * dictionaries, entity nodes and a descriptor, a sell dialog controller, an engine that batches
 * healed-cube counts for bots, a transform cache, and a binary message record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ExitGames.Client.Photon;
using Mothership;
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Simulation.SinglePlayer;
using Simulation.SinglePlayer.AlignmentRectifier;
using Svelto.Command;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Each hook fills one stage of the context; fields hold objects built in one hook and used by a
/// later one.
/// </summary>
internal sealed class CompositionRoot2 : GameContextBase
{
	private CommandRouter2 _commandRouter;
	private LocalObserver _localObserver;
	private ChangeNotifier _changeNotifier;
	private CubeChangeObserver _cubeChangeObserver;
	private AnswerObservable _answerObservable;
	private IHudObserver _hudObserver;
	private RoundManager _roundManager;
	private GameManager _gameManager;
	private TeamBuffAudioController _teamBuffAudioController;
	public CompositionRoot2()
	{
	}
	/// <summary>
	/// Each shared observable is built, wrapped by its observer, and bound as an instance, so
	/// container-built types get that same object while the presenters built here get the observer.
	/// </summary>
	protected override void BindExtraServices()
	{
		GetContainer().Bind<GameContextRoot>().AsInstance(new SurrenderMenuCondition(GetContextState()));
		GetContainer().Bind<IFrameworkLifecycle>().AsSingle<PlayerTargetTooltip>();
		GetContainer().BindSelf<RespawnViewController>();
		GetContainer().BindSelf<SpectatorHintController>();
		GetContainer().BindSelf<TeamBaseAudioPlayer>();
		GetContainer().BindSelf<ConnectionManager>();
		GetContainer().BindSelf<TeamBaseAudioController>();
		GetContainer().BindSelf<MachineSpawner>();
		GetContainer().BindSelf<EngineGroup>();
		GetContainer().BindSelf<SurrenderVotePresenter>();
		GetContainer().BindSelf<ProgressTimer>();
		GetContainer().BindSelf<LobbyService>();
		GetContainer().BindSelf<HealAssistTracker>();
		GetContainer().Bind<IInventoryProvider>().AsSingle<EventComponentBase>();
		GetContainer().Bind<ArenaBuildStateBase>().AsSingle<BattleArenaStatsEngine>();
		GetContainer().Bind<ISimpleEventSource>().AsSingle<MultiplayerLobbyLoader>();
		GetContainer().Bind<IMinimapView>().AsSingle<MinimapPresenter>();
		GetContainer().BindSelf<CharacterInputComponent>();
		GetContainer().BindSelf<CharacterInputHandler>();
		GetContainer().BindSelf<ProgressNotifier>();
		GetContainer().BindSelf<PingEventRelay>();
		GetContainer().BindSelf<IPingSource>();
		GetContainer().BindSelf<GameObjectBroadcaster2>();
		GetContainer().Bind<SocialChatPresenter>().AsSingle<BattleRoomGroup>();
		GetContainer().BindSelf<TeamBaseChargeAnnouncer>();
		GetContainer().BindSelf<FusionShieldEngine>();
		// The router must exist before LocalObserver, which takes it in its constructor.
		_commandRouter = new CommandRouter2();
		_localObserver = new LocalObserver(_commandRouter);
		GetContainer().Bind<CommandRouter2>().AsInstance(_commandRouter);
		_changeNotifier = new ChangeNotifier();
		_cubeChangeObserver = new CubeChangeObserver(_changeNotifier);
		GetContainer().Bind<ChangeNotifier>().AsInstance(_changeNotifier);
		_answerObservable = new AnswerObservable();
		_hudObserver = new IHudObserver(_answerObservable);
		GetContainer().Bind<AnswerObservable>().AsInstance(_answerObservable);
		// Adding the presenter as a destruction listener lets the context notifier reach it at
		// teardown, since the container did not build it.
		HealthBarPresenter healthBarPresenter = new HealthBarPresenter(_hudObserver);
		GetContainer().Bind<HealthBarPresenter>().AsInstance(healthBarPresenter);
		contextNotifier.AddFrameworkDestructionListener(healthBarPresenter);
		// This needs all three observers, so it must follow their construction above.
		TargetIndicatorGroup targetIndicatorGroup = new TargetIndicatorGroup(_localObserver, _cubeChangeObserver, _hudObserver);
		GetContainer().Bind<TargetIndicatorGroup>().AsInstance(targetIndicatorGroup);
		contextNotifier.AddFrameworkDestructionListener(targetIndicatorGroup);
		ChatHandler chatHandler = new ChatHandler(_localObserver, _cubeChangeObserver);
		GetContainer().Bind<IChatHandler2>().AsInstance(chatHandler);
	}
	protected override void BindUiServices()
	{
		GetContainer().BindSelf<WeaponsStartup>();
	}
	protected override void RegisterExtraNodes()
	{
		// EngineGroup was bound with BindSelf in BindExtraServices, so Build resolves it from the
		// container before it is ticked.
		ticker.Add(GetContainer().Build<EngineGroup>());
	}
	/// <summary>
	/// Engines are injected before they are added, so their dependencies are set when the engines
	/// root first calls them. Those also added to ticker take part in its lifecycle.
	/// </summary>
	protected override void InitializeEngines()
	{
		LifeCycleEngine lifeCycleEngine = GetContainer().Inject<LifeCycleEngine>(new LifeCycleEngine());
		GetEnginesRoot().AddEngine(lifeCycleEngine);
		ExpiringObjectEngine expiringObjectEngine = GetContainer().Inject<ExpiringObjectEngine>(new ExpiringObjectEngine());
		GetEnginesRoot().AddEngine(expiringObjectEngine);
		ticker.Add(expiringObjectEngine);
		MapPingEngine mapPingEngine = GetContainer().Inject<MapPingEngine>(new MapPingEngine());
		GetEnginesRoot().AddEngine(mapPingEngine);
		ticker.Add(mapPingEngine);
		PlanetEngine planetEngine = GetContainer().Inject<PlanetEngine>(new PlanetEngine());
		GetEnginesRoot().AddEngine(planetEngine);
		AiEngine aiEngine = GetContainer().Inject<AiEngine>(new AiEngine());
		GetEnginesRoot().AddEngine(aiEngine);
		ticker.Add(aiEngine);
		MinimapPingEngine minimapPingEngine = GetContainer().Inject<MinimapPingEngine>(new MinimapPingEngine());
		GetEnginesRoot().AddEngine(minimapPingEngine);
		ticker.Add(minimapPingEngine);
		PingSelectionEngine pingSelectionEngine = GetContainer().Inject<PingSelectionEngine>(new PingSelectionEngine());
		GetEnginesRoot().AddEngine(pingSelectionEngine);
		ticker.Add(pingSelectionEngine);
		PingController pingController = GetContainer().Inject<PingController>(new PingController());
		GetEnginesRoot().AddEngine(pingController);
		ticker.Add(pingController);
		// This presenter is added as a component, not an engine, but it is still ticked like the
		// engines.
		SurrenderVotePresenter surrenderVotePresenter = GetContainer().Build<SurrenderVotePresenter>();
		GetEnginesRoot().AddComponent(surrenderVotePresenter);
		ticker.Add(surrenderVotePresenter);
		// Build resolves the BindSelf binding made in BindExtraServices.
		FusionShieldEngine fusionShieldEngine = GetContainer().Build<FusionShieldEngine>();
		GetEnginesRoot().AddEngine(fusionShieldEngine);
		ticker.Add(fusionShieldEngine);
		// ScoreEngine joins the engines root only and is not added to the ticker.
		GetEnginesRoot().AddEngine(GetContainer().Inject<ScoreEngine>(new ScoreEngine()));
		WeaponTargetEngine weaponTargetEngine = GetContainer().Inject<WeaponTargetEngine>(new WeaponTargetEngine());
		enginesRoot.AddEngine(weaponTargetEngine);
		ShieldContactEngine shieldContactEngine = GetContainer().Inject<ShieldContactEngine>(new ShieldContactEngine());
		enginesRoot.AddEngine(shieldContactEngine);
		// These constructors take the observer fields assigned in BindExtraServices; if that hook
		// has not run first, they receive null.
		enginesRoot.AddEngine(GetContainer().Inject<CrystalTeamEngine>(new CrystalTeamEngine(_localObserver)));
		enginesRoot.AddEngine(GetContainer().Inject<EqualizerCrystalEngine>(new EqualizerCrystalEngine(_localObserver)));
		enginesRoot.AddEngine(GetContainer().Inject<CapturePointAudioEngine>(new CapturePointAudioEngine(_cubeChangeObserver)));
		enginesRoot.AddEngine(GetContainer().Inject<SyncEngine>(new SyncEngine(_cubeChangeObserver, _hudObserver)));
		enginesRoot.AddEngine(GetContainer().Inject<TargetSelectionEngine>(new TargetSelectionEngine(_cubeChangeObserver)));
		// The capture-point achievement engine is added only when WorldSwitchController reports a
		// non-ranked game.
		if (!WorldSwitchController.IsRanked())
		{
			enginesRoot.AddEngine(GetContainer().Inject<CapturePointAchievementEngine>(new CapturePointAchievementEngine(_cubeChangeObserver)));
		}
		// The relay is not added to the engines root; it is only registered to hear about
		// framework destruction.
		AudioFabricEventRelay audioFabricEventRelay = GetContainer().Inject<AudioFabricEventRelay>(new AudioFabricEventRelay(_localObserver));
		contextNotifier.AddFrameworkDestructionListener(audioFabricEventRelay);
		// The injected handler is not stored, so only its injection has an effect here.
		GetContainer().Inject<AudioEventHandler>(new AudioEventHandler());
		CharacterInputComponent characterInputComponent = GetContainer().Build<CharacterInputComponent>();
		GetEnginesRoot().AddComponent(characterInputComponent);
		PingOverlayComponent pingOverlayComponent = GetContainer().Build<PingOverlayComponent>();
		GetEnginesRoot().AddComponent(pingOverlayComponent);
		// These are kept in fields but are not added to the engines root or ticker in this method.
		_roundManager = GetContainer().Inject<RoundManager>(new RoundManager());
		_gameManager = GetContainer().Inject<GameManager>(new GameManager());
		_teamBuffAudioController = GetContainer().Inject<TeamBuffAudioController>(new TeamBuffAudioController());
	}
	/// <summary>
	/// Each call builds a game object from a name fetched through StringLookup.
	/// </summary>
	protected override void InitializeViews()
	{
		gameObjectFactory.Build(StringLookup.Lookup(1458702040));
		gameObjectFactory.Build(StringLookup.Lookup(1458702018));
	}
	/// <summary>
	/// Each result is discarded, so what matters is that the container builds and injects these
	/// BindSelf types at this stage.
	/// </summary>
	protected override void InitializeListeners()
	{
		GetContainer().Build<TeamBaseAudioPlayer>();
		GetContainer().Build<TeamBaseAudioController>();
		GetContainer().Build<MachineSpawner>();
		GetContainer().Build<HealAssistTracker>();
		GetContainer().Build<LobbyService>();
		GetContainer().Build<TeamBaseChargeAnnouncer>();
	}
}
/// <summary>
/// Holds a string that cannot change after construction.
/// </summary>
internal sealed class StringHolder
{
	public readonly string Value;
	public StringHolder(string value)
	{
		Value = value;
	}
}
/// <summary>
/// Call WithText before Execute: Execute passes the stored text to the injected presenter's
/// SetClanChannel, and without WithText it passes null.
/// </summary>
internal sealed class SendStringCommand : ICommand
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private SocialChatPresenter _service;
	private string _text;
	public SendStringCommand()
	{
	}
	[Svelto.IoC.InjectAttribute]
	internal SocialChatPresenter Service
	{
		private get
		{
			return _service;
		}
		set
		{
			_service = value;
		}
	}
	public ICommand WithText(string text)
	{
		_text = text;
		return this;
	}
	public void Execute()
	{
		Service.SetClanChannel(_text);
	}
}
/// <summary>
/// The response must carry a bool under key 19 and an int under key 15; a missing key throws
/// KeyNotFoundException and a wrong type throws InvalidCastException.
/// </summary>
internal sealed class QuitterInfoRequest : PhotonRequestCommand<LobbyServiceLayer.QuitterInfo>, IOperationCode, IServiceRequest, IAnswerOnComplete<LobbyServiceLayer.QuitterInfo>
{
	public QuitterInfoRequest() : base(StringLookup.Lookup(1458761611), StringLookup.Lookup(1458761727), 3)
	{
	}
	protected override byte GetOperationCode()
	{
		return 3;
	}
	protected override LobbyServiceLayer.QuitterInfo ParseResponse(OperationResponse response)
	{
		bool isQuitter = (bool)response.Parameters[19];
		int quitCount = (int)response.Parameters[15];
		return new LobbyServiceLayer.QuitterInfo(isQuitter, quitCount);
	}
}
/// <summary>
/// Registers itself with the shared store while it is being built, so creating one also makes it
/// reachable through that store.
/// </summary>
internal sealed class ChatEventObserver : PhotonEventRouter<ChatServiceLayer.Photon.ChatEventCode>
{
	public ChatEventObserver(ChatEventSource source) : base(source)
	{
		SharedState.GetInstance().GetStore().Register(this);
	}
}
/// <summary>
/// Node pairing a bot's name component with its alignment rectifier listener.
/// </summary>
internal sealed class AIBotNode : NodeWithID
{
	public IAIBotNameComponent aiBotNameComponent;
	public IAlignmentRectifierListener alignmentRectifierListener;
	public AIBotNode()
	{
	}
}
/// <summary>
/// Call WithProgress before Execute; Execute sends the stored score data through the injected
/// dispatcher as a BroadcastLoadingProgress event.
/// </summary>
internal sealed class BroadcastLoadingProgressCommand : ICommand
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher _broadcaster;
	private PlayerScoreData _progress;
	public BroadcastLoadingProgressCommand()
	{
	}
	[Svelto.IoC.InjectAttribute]
	public INetworkCommandDispatcher Broadcaster
	{
		private get
		{
			return _broadcaster;
		}
		set
		{
			_broadcaster = value;
		}
	}
	public ICommand WithProgress(PlayerScoreData progress)
	{
		_progress = progress;
		return this;
	}
	public void Execute()
	{
		Broadcaster.DispatchCommandOne(NetworkEvent.BroadcastLoadingProgress, _progress);
	}
}
internal sealed class BoolObservable : Observable<bool>
{
	public BoolObservable()
	{
	}
}
/// <summary>
/// The static builder array is shared by every instance, so each entity built from this descriptor
/// gets exactly one ActorNode from the components passed in.
/// </summary>
internal sealed class AkfEntityDescriptor : EntityDescriptor
{
	private static readonly INodeBuilder[] nodesToBuild;
	static AkfEntityDescriptor()
	{
		nodesToBuild = new INodeBuilder[]
		{
			new NodeBuilder<ActorNode>()
		};
	}
	public AkfEntityDescriptor(params object[] components) : base(nodesToBuild, components)
	{
	}
}
/// <summary>
/// Inject must run before the request is created, since CreateOperationRequest reads the key and
/// region it copies.
/// </summary>
internal sealed class SessionRequest : ServerActionCommand, IRequestPayload, IServiceRequest<CaseInsensitiveKey>, IAnswerOnComplete, IServiceRequest
{
	private string _key;
	private ChannelType _region;
	public SessionRequest() : base(StringLookup.Lookup(1458747915), StringLookup.Lookup(1458748001), 0)
	{
	}
	protected override byte GetOperationCode()
	{
		return 5;
	}
	protected override OperationRequest CreateOperationRequest()
	{
		// The key goes under parameter 3 and the region under parameter 1.
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[3] = _key;
		dictionary[1] = _region;
		return new OperationRequest
		{
			Parameters = dictionary
		};
	}
	public void Inject(CaseInsensitiveKey key)
	{
		_key = key.Key;
		_region = key.Region;
	}
}
/// <summary>
/// Bind must come before ShowLabels, WaitUntilHidden or Close, because each of them uses the dialog
/// field that Bind sets.
/// </summary>
internal sealed class SellDialogController : IInitialize, IWaitForFrameworkDestruction, IClanScreenController
{
	private SellRobotDialog _dialog;
	private bool _sellSelected;
	public SellDialogController()
	{
	}
	public void OnFrameworkDestroyed()
	{
		_dialog.sellSelectedGarageSlotRobot -= new Action(OnSellSelected);
		_dialog = null;
	}
	void IInitialize.OnDependenciesInjected()
	{
	}
	public void Bind(SellRobotDialog dialog)
	{
		_dialog = dialog;
		_dialog.sellSelectedGarageSlotRobot += new Action(OnSellSelected);
	}
	public void ShowLabels(string first, string second, string third)
	{
		_dialog.SetLabels(first, second, third);
	}
	/// <summary>
	/// Coroutine that shows the dialog, waits for it to deactivate, then reports whether a sell was
	/// chosen.
	/// </summary>
	public IEnumerator WaitUntilHidden(Action<bool> onHidden)
	{
		// Reset so a sell chosen during an earlier showing does not carry into this one.
		_sellSelected = false;
		_dialog.Show();
		while (_dialog.gameObject.activeSelf)
		{
			// In a Unity coroutine, yielding null waits one frame, so the dialog's active state is
			// checked once per frame.
			yield return null;
		}
		onHidden(_sellSelected);
	}
	private void OnSellSelected()
	{
		_sellSelected = true;
	}
	public void Close()
	{
		_dialog.DismissDialog();
	}
}
/// <summary>
/// Keeps one LookupTable per AI bot, keyed by player id, which counts destroyed cube types per
/// shooter. When a bot is hit, the counts are added and the table is scheduled; ProcessBatch then
/// sends the batch over the network as a heal-cubes bonus request.
/// </summary>
internal sealed class HealCubesBonusEngine : DelayedEventEngine, IInitialize, IWaitForFrameworkDestruction, ITickable, ITickableBase
{
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private TargetEventHub _scheduler;
	[System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher _eventSink;
	private int _localPlayerId;
	private CounterTableBlob _counters = new CounterTableBlob();
	public HealCubesBonusEngine()
	{
	}
	[Svelto.IoC.InjectAttribute]
	public TargetEventHub Scheduler
	{
		private get
		{
			return _scheduler;
		}
		set
		{
			_scheduler = value;
		}
	}
	[Svelto.IoC.InjectAttribute]
	public INetworkCommandDispatcher EventSink
	{
		private get
		{
			return _eventSink;
		}
		set
		{
			_eventSink = value;
		}
	}
	public override Type[] AcceptedNodes()
	{
		return new Type[]
		{
			typeof(AIAgentDataComponentsNode),
			typeof(PlayerTargetNode)
		};
	}
	public override void Add(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aiAgentNode = node as AIAgentDataComponentsNode;
			// A new table starts with -1 as its scale, which OnCubesDestroyed reads as not yet
			// scheduled.
			Tables.Add(aiAgentNode.aiBotIdData.playerId, new LookupTable(aiAgentNode.healedCubesBonusComponent.cachedDestroyedCubes, -1f));
			return;
		}
		if (node is PlayerTargetNode)
		{
			PlayerTargetNode playerTargetNode = node as PlayerTargetNode;
			// Only one id is kept, so a later PlayerTargetNode replaces the earlier one.
			_localPlayerId = playerTargetNode.playerTargetGameObjectComponent.playerId;
		}
	}
	public override void Remove(INode node)
	{
		if (node is AIAgentDataComponentsNode)
		{
			AIAgentDataComponentsNode aiAgentNode = node as AIAgentDataComponentsNode;
			LookupTable table;
			if (Tables.TryGetValue(aiAgentNode.aiBotIdData.playerId, out table))
			{
				// Any pending scheduled work for the bot is cancelled before its table is removed.
				Cancel(table);
			}
			Tables.Remove(aiAgentNode.aiBotIdData.playerId);
		}
	}
	void IInitialize.OnDependenciesInjected()
	{
		Scheduler.AddEnemyAction(new Action<int, int, FasterList<CubeEntity>, TargetType>(OnCubesDestroyed));
		Subscribe();
	}
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		// A delegate built again from the same instance method compares equal, so this removes the
		// one added in OnDependenciesInjected.
		Scheduler.RemoveEnemyAction(new Action<int, int, FasterList<CubeEntity>, TargetType>(OnCubesDestroyed));
		Unsubscribe();
	}
	private void OnCubesDestroyed(int shooterId, int targetId, FasterList<CubeEntity> cubes, TargetType targetType)
	{
		// Hits on the local player and self-hits are skipped; every other target must be a bot
		// added in Add, or Tables has no entry for it.
		if (targetId != _localPlayerId && targetId != shooterId)
		{
			LookupTable table = Tables[targetId];
			Dictionary<int, Dictionary<uint, uint>> counts = table.GetTable();
			CountCubeTypes(shooterId, cubes, counts);
			// Schedule runs only while the scale is below zero, so the first hit on a fresh table
			// (scale -1) schedules it.
			if (table.GetScale() < 0f)
			{
				Schedule(table);
			}
		}
	}
	/// <summary>
	/// One counter object is reused for every batch, and the batch is cleared after dispatch so the
	/// next one starts empty.
	/// </summary>
	protected override void ProcessBatch(Dictionary<int, Dictionary<uint, uint>> batch)
	{
		_counters.SetCounters(batch);
		EventSink.DispatchCommandOne(NetworkEvent.HealCubesBonusRequest, _counters);
		batch.Clear();
	}
}
internal struct Quad
{
	public Vector3 origin;
	public Vector3 edge1;
	public Vector3 edge2;
	public Vector3 extent;
	public Quad(Vector3 origin, Vector3 edge1, Vector3 edge2)
	{
		// Assigning default first zeroes every field, so the three-vector constructor leaves
		// extent as the zero vector.
		this = default(Quad);
		this.origin = origin;
		this.edge1 = edge1;
		this.edge2 = edge2;
	}
	public Quad(Vector3 origin, Vector3 edge1, Vector3 edge2, Vector3 extent) : this(origin, edge1, edge2)
	{
		this.extent = extent;
	}
}
internal sealed class TargetNode2 : NodeWithID
{
	public ISpawnPointSource target;
	public TargetNode2()
	{
	}
}
/// <summary>
/// Positions and rotations are stored by target type, then by id. The setters create the inner
/// dictionary on first use; the getters throw KeyNotFoundException for a type or id never set.
/// </summary>
internal sealed class TargetTransformCache
{
	private Dictionary<TargetType, Dictionary<int, Vector3>> _positions = new Dictionary<TargetType, Dictionary<int, Vector3>>(default(TargetTypeComparer));
	private Dictionary<TargetType, Dictionary<int, Quaternion>> _rotations = new Dictionary<TargetType, Dictionary<int, Quaternion>>(default(TargetTypeComparer));
	public TargetTransformCache()
	{
	}
	public void SetPosition(TargetType targetType, int id, Vector3 position)
	{
		if (!_positions.ContainsKey(targetType))
		{
			_positions[targetType] = new Dictionary<int, Vector3>();
		}
		_positions[targetType][id] = position;
	}
	public Vector3 GetPosition(TargetType targetType, int id)
	{
		return _positions[targetType][id];
	}
	public void SetRotation(TargetType targetType, int id, Quaternion rotation)
	{
		if (!_rotations.ContainsKey(targetType))
		{
			_rotations[targetType] = new Dictionary<int, Quaternion>();
		}
		_rotations[targetType][id] = rotation;
	}
	public Quaternion GetRotation(TargetType targetType, int id)
	{
		return _rotations[targetType][id];
	}
}
/// <summary>
/// Serialize writes count as a 4-byte int, then ratio as a 4-byte float, in BinaryWriter's
/// little-endian format, so every record is 8 bytes; for example, count 3 and ratio 0.5 give 8
/// bytes. Deserialize must read the two fields in that same order.
/// </summary>
internal sealed class IntFloatRecord : MessageBase
{
	public int count;
	public float ratio;
	public IntFloatRecord(int count, float ratio)
	{
		this.count = count;
		this.ratio = ratio;
	}
	public IntFloatRecord(byte[] data) : base(data)
	{
	}
	public override byte[] Serialize()
	{
		using (MemoryStream memoryStream = new MemoryStream())
		{
			using (BinaryWriter binaryWriter = new BinaryWriter(memoryStream))
			{
				binaryWriter.Write(count);
				binaryWriter.Write(ratio);
				return memoryStream.ToArray();
			}
		}
	}
	public override void Deserialize(byte[] data)
	{
		using (MemoryStream memoryStream = new MemoryStream(data))
		{
			using (BinaryReader binaryReader = new BinaryReader(memoryStream))
			{
				count = binaryReader.ReadInt32();
				ratio = binaryReader.ReadSingle();
			}
		}
	}
}
