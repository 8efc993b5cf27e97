/*
 * Sets up a game context by registering services in the IoC container, then creating engines,
 * components, views and listeners from it. BindExtraServices and BindUiServices register types
 * either as themselves or behind an interface or base type. RegisterExtraNodes and the Initialize
 * steps then resolve those registrations with Build, or fill newly constructed objects with
 * Inject. Every engine is added to the engines root, and most are also added to the ticker. Of the
 * objects created in InitializeListeners, only three are kept in fields.
 */
using Svelto.IoC;

internal sealed class GameInstaller2 : GameContextBase
{
	private IntroVoPlayer introVoPlayer;

	private GameManager gameManager;

	private TeamBuffAudioController teamBuffAudioController;

	public GameInstaller2()
	{
	}

	protected override void BindExtraServices()
	{
		// Binds GameContextRoot to a ready-made SurrenderCooldownStep built from the current
		// context state, instead of a type for the container to construct.
		base.GetContainer().Bind<GameContextRoot>().AsInstance<SurrenderCooldownStep>(new SurrenderCooldownStep(this.GetContextState()));
		base.GetContainer().Bind<IInventoryProvider>().AsSingle<EventComponentBase>();
		base.GetContainer().BindSelf<ArenaBuildStateBase>();
		base.GetContainer().Bind<IFrameworkLifecycle>().AsSingle<FrameworkBootstrap>();
		base.GetContainer().BindSelf<SpectatorHintController>();
		base.GetContainer().BindSelf<RespawnViewController>();
		base.GetContainer().BindSelf<EngineGroup>();
		base.GetContainer().BindSelf<SurrenderVotePresenter>();
		base.GetContainer().BindSelf<ProgressTimer>();
		base.GetContainer().BindSelf<LobbyService>();
		base.GetContainer().BindSelf<HealAssistTracker>();
		base.GetContainer().Bind<ISimpleEventSource>().AsSingle<MultiplayerLobbyLoader>();
		base.GetContainer().BindSelf<CharacterInputComponent>();
		base.GetContainer().BindSelf<CharacterInputHandler>();
		base.GetContainer().BindSelf<ProgressNotifier>();
		base.GetContainer().BindSelf<PingEventRelay>();
		base.GetContainer().BindSelf<IPingSource>();
		base.GetContainer().BindSelf<GameObjectBroadcaster2>();
		base.GetContainer().Bind<SocialChatPresenter>().AsSingle<BattleRoomGroup>();
		base.GetContainer().Bind<IMinimapView>().AsSingle<MinimapPresenter>();
		base.GetContainer().BindSelf<TeamDeathmatchStatsPresenter>();
		// MusicController2 is registered twice, once behind IChatHandler2 and again under its own
		// type on the next line.
		base.GetContainer().Bind<IChatHandler2>().AsSingle<MusicController2>();
		base.GetContainer().BindSelf<MusicController2>();
	}

	protected override void BindUiServices()
	{
		base.GetContainer().BindSelf<WeaponsStartup>();
	}

	protected override void RegisterExtraNodes()
	{
		// Relies on the BindSelf<EngineGroup> registration in BindExtraServices. The built group
		// is handed straight to the ticker.
		base.ticker.Add(base.GetContainer().Build<EngineGroup>());
	}

	protected override void InitializeEngines()
	{
		// Each engine is constructed with new and passed through Inject, so its injected
		// properties are filled before AddEngine registers it.
		LifeCycleEngine engine = base.GetContainer().Inject<LifeCycleEngine>(new LifeCycleEngine());
		base.GetEnginesRoot().AddEngine(engine);
		ExpiringObjectEngine expiringObjectEngine = base.GetContainer().Inject<ExpiringObjectEngine>(new ExpiringObjectEngine());
		base.GetEnginesRoot().AddEngine(expiringObjectEngine);
		// Engines also added to ticker get that collection's handling; LifeCycleEngine and
		// PlanetEngine are only registered with the engines root.
		base.ticker.Add(expiringObjectEngine);
		MapPingEngine mapPingEngine = base.GetContainer().Inject<MapPingEngine>(new MapPingEngine());
		base.GetEnginesRoot().AddEngine(mapPingEngine);
		base.ticker.Add(mapPingEngine);
		PlanetEngine engine2 = base.GetContainer().Inject<PlanetEngine>(new PlanetEngine());
		base.GetEnginesRoot().AddEngine(engine2);
		AiEngine aiEngine = base.GetContainer().Inject<AiEngine>(new AiEngine());
		base.GetEnginesRoot().AddEngine(aiEngine);
		base.ticker.Add(aiEngine);
		MinimapPingEngine minimapPingEngine = base.GetContainer().Inject<MinimapPingEngine>(new MinimapPingEngine());
		base.GetEnginesRoot().AddEngine(minimapPingEngine);
		base.ticker.Add(minimapPingEngine);
		PingSelectionEngine pingSelectionEngine = base.GetContainer().Inject<PingSelectionEngine>(new PingSelectionEngine());
		base.GetEnginesRoot().AddEngine(pingSelectionEngine);
		base.ticker.Add(pingSelectionEngine);
		PingController pingController = base.GetContainer().Inject<PingController>(new PingController());
		base.GetEnginesRoot().AddEngine(pingController);
		base.ticker.Add(pingController);
		// SurrenderVotePresenter is resolved with Build, not constructed with new, and is
		// registered both as a component on the engines root and with the ticker.
		SurrenderVotePresenter surrenderVotePresenter = base.GetContainer().Build<SurrenderVotePresenter>();
		base.GetEnginesRoot().AddComponent(surrenderVotePresenter);
		base.ticker.Add(surrenderVotePresenter);
		base.GetContainer().Inject<FixedCodeRequest>(new FixedCodeRequest());
		// CharacterInputComponent and PingOverlayComponent go only to the engines root, not to the
		// ticker.
		CharacterInputComponent characterInputComponent = base.GetContainer().Build<CharacterInputComponent>();
		base.GetEnginesRoot().AddComponent(characterInputComponent);
		PingOverlayComponent pingOverlayComponent = base.GetContainer().Build<PingOverlayComponent>();
		base.GetEnginesRoot().AddComponent(pingOverlayComponent);
	}

	protected override void InitializeViews()
	{
		// Builds two objects from looked-up names through gameObjectFactory. The returned objects
		// are not kept.
		this.gameObjectFactory.Build(StringLookup.Lookup(1458701942));
		this.gameObjectFactory.Build(StringLookup.Lookup(1458701864));
	}

	protected override void InitializeListeners()
	{
		base.GetContainer().Build<LobbyService>();
		base.GetContainer().Build<HealAssistTracker>();
		// These three listeners are stored in fields, so the installer keeps references to them
		// after setup.
		this.introVoPlayer = base.GetContainer().Inject<IntroVoPlayer>(new IntroVoPlayer());
		this.gameManager = base.GetContainer().Inject<GameManager>(new GameManager());
		this.teamBuffAudioController = base.GetContainer().Inject<TeamBuffAudioController>(new TeamBuffAudioController());
	}
}
