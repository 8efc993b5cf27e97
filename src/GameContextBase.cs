/*
 * Composition root shared by game contexts. Its sealed overrides fill the IoC container, the
 * ticker and the engines root with the services and engines every context needs, and they call the
 * abstract hooks at fixed points so a subclass adds its own without changing the common order.
 * Which request factory gets bound, and whether achievement engines are added, depends on
 * WorldSwitchController's hosted and ranked checks. Objects that need start-up or shutdown notice
 * are registered with contextNotifier, and some are kept in fields so they stay referenced.
 */
using Svelto.ServiceLayer;
using UnityEngine;

abstract class GameContextBase : CompositionRoot
{
    /// <summary>
    /// Set in RegisterLegacyEngines or InjectLateDependencies; _ArenaBuildState goes into the
    /// engines root, and the other three are registered with contextNotifier.
    /// </summary>
    ArenaBuildStateBase _ArenaBuildState;
    RemoteDataLoader _RemoteDataLoader;
    NetworkBootstrapper _NetworkBootstrapper;
    TeamBaseAudioNotifier _TeamBaseAudioNotifier;

    /// <summary>
    /// Runs inside BindGameServices after the input mask and session info bindings and before the
    /// remaining shared bindings.
    /// </summary>
    protected abstract void BindExtraServices();
    protected abstract void BindUiServices();
    protected abstract void RegisterExtraNodes();
    protected abstract void InitializeEngines();
    protected abstract void InitializeViews();
    protected abstract void InitializeListeners();

    /// <summary>
    /// Created with the context, so GetContextState returns the same instance to every subclass
    /// hook.
    /// </summary>
    WeaponObservable _ContextState = new WeaponObservable();

    protected GameContextBase()
    {
    }

    public sealed override void BindGameServices()
    {
        GetContainer().Bind<IInputMaskService>().AsSingle<AllowAllInputMask>();
        GetContainer().Bind<NetworkSessionInfo>().AsSingle<ClanDataRequestStarter>();
        BindExtraServices();
        GetContainer().BindSelf<PreloadService>();
        GetContainer().BindSelf<CubeBonusRequestSender>();
        GetContainer().BindSelf<TeamMateBonusProtector>();
        GetContainer().BindSelf<DefendBaseBonusTicker>();
        GetContainer().BindSelf<HealCubesBonusRequester>();
        GetContainer().BindSelf<CombatEventHub>();
        GetContainer().BindSelf<SoundEventController>();
        GetContainer().BindSelf<MachineInputRouter>();
        GetContainer().BindSelf<PingMonitor>();
        GetContainer().BindSelf<ServiceBootstrap>();
        GetContainer().BindSelf<AimTicker>();
        GetContainer().Bind<PlayerLabelBase>().AsSingle<PlayerLabelUpdater>();
        // Bound to an instance made here rather than left for the container to construct.
        GetContainer().Bind<ErrorDialogPresenter>().AsInstance(new ErrorDialogPresenter());
        GetContainer().BindSelf<RespawnHealEffectPresenter>();
        GetContainer().BindSelf<DualFloatEvent>();
        GetContainer().BindSelf<NetworkMessagePump>();

        // Hosted is tested before ranked, so a world that reports both gets
        // RelationsRequestFactory; ShipCombatInstaller is bound only when neither holds.
        if (WorldSwitchController.IsHosted())
            GetContainer().Bind<IServiceRequestFactory>().AsSingle<RelationsRequestFactory>();
        else if (WorldSwitchController.IsRanked())
            GetContainer().Bind<IServiceRequestFactory>().AsSingle<EntityRelations>();
        else
            GetContainer().Bind<IServiceRequestFactory>().AsSingle<ShipCombatInstaller>();
    }

    public sealed override void BindAdditionalServices()
    {
        GetContainer().Bind<INetworkCommandDispatcher>().AsSingle<NetworkCommandDispatcher>();
        GetContainer().Bind<InputFeed>().AsSingle<AmountHolder>();
        GetContainer().Bind<ConfigurationService>().AsSingle<LobbyPlayerListPresenter2>();
        BindUiServices();
    }

    public sealed override void RegisterTickedEngines()
    {
        ticker.Add(GetContainer().Build<CubeBonusRequestSender>());
        ticker.Add(GetContainer().Build<LobbyCountdownTicker>());
        ticker.Add(GetContainer().Build<DefendBaseBonusTicker>());
        ticker.Add(GetContainer().Build<TeamMateBonusProtector>());
        ticker.Add(GetContainer().Build<HealCubesBonusRequester>());
        ticker.Add(GetContainer().Build<PingMonitor>());
        ticker.Add(GetContainer().Build<AimTicker>());
        // Runs only after the shared ticked engines are in the ticker.
        RegisterExtraNodes();
    }

    public sealed override void RegisterSecondaryEngines()
    {
        // EmpStunEngine gets its observer through its constructor and its injected members from
        // the container, and it is also told of framework destruction.
        StunnedMachineObserver stunnedMachineObserver = new StunnedMachineObserver(stunnedObservable);
        EmpStunEngine empStunEngine = GetContainer().Inject(new EmpStunEngine(false, stunnedMachineObserver));
        enginesRoot.AddEngine(empStunEngine);
        contextNotifier.AddFrameworkDestructionListener(empStunEngine);

        StatUpdateEngine statUpdateEngine = GetContainer().Inject(new StatUpdateEngine());
        enginesRoot.AddEngine(statUpdateEngine);

        // The achievement engines and the heal achievement tracker are created only outside ranked
        // worlds.
        if (!WorldSwitchController.IsRanked())
        {
            enginesRoot.AddEngine(GetContainer().Inject(new TeslaRamAchievementEngine()));
            enginesRoot.AddEngine(GetContainer().Inject(new ModuleAchievementEngine()));
            enginesRoot.AddEngine(GetContainer().Inject(new mt()));
            enginesRoot.AddEngine(GetContainer().Inject(new AchievementEngine()));
            GetContainer().Inject(new HealAchievementTracker());
        }
    }

    public sealed override void RegisterLegacyEngines()
    {
        abv engine = GetContainer().Inject(new abv());
        GetEnginesRoot().AddEngine(engine);

        // The same instance is added as a component and passed to RegisterScreens beside
        // GameContextRoot, so both places use one object.
        _ArenaBuildState = GetContainer().Build<ArenaBuildStateBase>();
        GetEnginesRoot().AddComponent(_ArenaBuildState);

        GetContainer().Build<GuiScreenService>().RegisterScreens(new IHudState[] { GetContainer().Build<GameContextRoot>() as IHudState, _ArenaBuildState });

        // Subclass engines are added after the arena build state and screens but before the stats
        // source, the IBlkObserver and the component below.
        InitializeEngines();

        BattleStatsSource battleStatsSource = GetContainer().Build<BattleStatsSource>();
        GetEnginesRoot().AddComponent(battleStatsSource);
        IBlkObserver blkObserver = GetContainer().Build<IBlkObserver>();
        GetEnginesRoot().AddComponent(blkObserver);
        ComponentBase component = GetContainer().Build<ComponentBase>();
        GetEnginesRoot().AddComponent(component);

        // Each of these two is told of both framework initialization and destruction, and each is
        // held in a field.
        _TeamBaseAudioNotifier = GetContainer().Inject(new TeamBaseAudioNotifier());
        contextNotifier.AddFrameworkInitializationListener(_TeamBaseAudioNotifier);
        contextNotifier.AddFrameworkDestructionListener(_TeamBaseAudioNotifier);

        _RemoteDataLoader = GetContainer().Inject(new RemoteDataLoader());
        contextNotifier.AddFrameworkInitializationListener(_RemoteDataLoader);
        contextNotifier.AddFrameworkDestructionListener(_RemoteDataLoader);
    }

    public sealed override void OnInitializationComplete()
    {
        InitializeViews();

        // The built object's first child is taken as the social GUI root, so the built prefab
        // needs at least one child or GetChild throws.
        GameObject socialGuiRoot = gameObjectFactory.Build(StringLookup.Lookup(1458702074)).transform.GetChild(0).gameObject;
        SocialGuiBinder socialGuiBinder = GetContainer().Inject(new SocialGuiBinder());
        socialGuiBinder.InitializeSocialGui(socialGuiRoot);

        // Polling starts last, after the views and the social GUI are in place.
        GetContainer().Build<NetworkMessagePump>().StartPolling();
    }

    public sealed override void InjectLateDependencies()
    {
        InitializeListeners();

        GetContainer().Build<WeaponsStartup>();
        GetContainer().Build<SoundEventController>();
        GetContainer().Build<ServiceBootstrap>();

        // The bootstrapper receives this context in its constructor; Inject's return value is
        // assigned back, and it is registered for destruction before initialization, the reverse
        // of the other listeners here.
        _NetworkBootstrapper = new NetworkBootstrapper(this);
        _NetworkBootstrapper = GetContainer().Inject(_NetworkBootstrapper);
        contextNotifier.AddFrameworkDestructionListener(_NetworkBootstrapper);
        contextNotifier.AddFrameworkInitializationListener(_NetworkBootstrapper);
    }

    protected override void ComposeRoot()
    {
        base.ComposeRoot();
    }

    protected WeaponObservable GetContextState()
    {
        return _ContextState;
    }
}
