/*
 * Installs a game context. It registers services and presenters in the container, creates engines
 * and adds them to the engines root, and puts the ones that need per-frame updates into the
 * ticker. It then builds the view GameObjects and creates the listener objects through the
 * container.
 */
using Simulation;
using Svelto.ECS;
using Svelto.ECS.Extensions.Pools;
using Svelto.IoC;
using Svelto.Tasks.Enumerators;

internal sealed class GameInstaller : GameContextBase
{
    /// <summary>
    /// BindSelf registers a type under itself. Bind&lt;T&gt;().AsSingle&lt;U&gt;() serves U for T.
    /// AsInstance binds the PauseMenuPresenter built here with the context state.
    /// </summary>
    protected override void BindExtraServices()
    { GetContainer().Bind<GameContextRoot>().AsInstance(new PauseMenuPresenter(GetContextState())); GetContainer().Bind<IFrameworkLifecycle>().AsSingle<TooltipPresenter2>(); GetContainer().BindSelf<TeamStatsPresenter>(); GetContainer().BindSelf<LobbyService>(); GetContainer().BindSelf<HealAssistTracker>(); GetContainer().Bind<IInventoryProvider>().AsSingle<EventComponentBase>(); GetContainer().BindSelf<ArenaBuildStateBase>(); GetContainer().Bind<ISimpleEventSource>().AsSingle<MultiplayerLobbyLoader>(); GetContainer().Bind<IMinimapView>().AsSingle<MinimapPresenter>(); GetContainer().BindSelf<CharacterInputComponent>(); GetContainer().BindSelf<CharacterInputHandler>(); GetContainer().BindSelf<ProgressNotifier>(); GetContainer().BindSelf<PingEventRelay>(); GetContainer().BindSelf<IPingSource>(); GetContainer().BindSelf<GameObjectBroadcaster2>(); GetContainer().Bind<SocialChatPresenter>().AsSingle<BattleRoomGroup>(); GetContainer().Bind<IChatHandler2>().AsSingle<MusicController>(); }

    protected override void BindUiServices()
    { GetContainer().BindSelf<WeaponsStartup>(); }

    /// <summary>
    /// No extra nodes are registered.
    /// </summary>
    protected override void RegisterExtraNodes()
    { }

    /// <summary>
    /// Every engine is injected before it is added to the root. Only some of them also go into
    /// ticker; lifeCycleEngine and planetEngine do not tick.
    /// </summary>
    protected override void InitializeEngines()
    {
        var lifeCycleEngine = GetContainer().Inject(new LifeCycleEngine());
        GetEnginesRoot().AddEngine(lifeCycleEngine);
        var expiringObjectEngine = GetContainer().Inject(new ExpiringObjectEngine());
        GetEnginesRoot().AddEngine(expiringObjectEngine);
        ticker.Add(expiringObjectEngine);
        var mapPingEngine = GetContainer().Inject(new MapPingEngine());
        GetEnginesRoot().AddEngine(mapPingEngine);
        ticker.Add(mapPingEngine);
        var planetEngine = GetContainer().Inject(new PlanetEngine());
        GetEnginesRoot().AddEngine(planetEngine);
        var aiEngine = GetContainer().Inject(new AiEngine());
        GetEnginesRoot().AddEngine(aiEngine);
        ticker.Add(aiEngine);
        var minimapPingEngine = GetContainer().Inject(new MinimapPingEngine());
        GetEnginesRoot().AddEngine(minimapPingEngine);
        ticker.Add(minimapPingEngine);
        var pingSelectionEngine = GetContainer().Inject(new PingSelectionEngine());
        GetEnginesRoot().AddEngine(pingSelectionEngine);
        ticker.Add(pingSelectionEngine);
        var pingController = GetContainer().Inject(new PingController());
        GetEnginesRoot().AddEngine(pingController);
        ticker.Add(pingController);
        // These two are built by the container and added as components rather than engines;
        // neither goes into the ticker.
        CharacterInputComponent characterInput = GetContainer().Build<CharacterInputComponent>();
        GetEnginesRoot().AddComponent(characterInput);
        PingOverlayComponent pingOverlay = GetContainer().Build<PingOverlayComponent>();
        GetEnginesRoot().AddComponent(pingOverlay);
    }

    /// <summary>
    /// Builds three GameObjects by looked-up names; the results are not kept.
    /// </summary>
    protected override void InitializeViews()
    { gameObjectFactory.Build(StringLookup.Lookup(1458701864)); gameObjectFactory.Build(StringLookup.Lookup(1458701850)); gameObjectFactory.Build(StringLookup.Lookup(1458701826)); }

    /// <summary>
    /// Creates the lobby service and heal assist tracker through the container without keeping
    /// references to them.
    /// </summary>
    protected override void InitializeListeners()
    { GetContainer().Build<LobbyService>(); GetContainer().Build<HealAssistTracker>(); }
}
