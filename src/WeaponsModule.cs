/*
 * A composition root for the weapons game context. It binds types in the Svelto IoC container,
 * builds ticked objects, and creates engines that it adds to the engines root and, for some, to
 * the ticker. The overrides share state through fields. BindGameServices calls
 * BindGameModeServices, which creates the respawn observable that RegisterSecondaryEngines hands
 * to RespawnEngine. RegisterLegacyEngines sets _arenaSyncEngine, which RegisterSecondaryEngines
 * adds again. For this to work, binding must come before engine registration, and the legacy step
 * before the secondary step.
 */
#region Using Directives

using UnityEngine;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ECS;
using Svelto.ServiceLayer;

#endregion

sealed class WeaponsModule : CompositionRoot
{
	public override void BindGameServices()
	{
		// Bind<A>().AsSingle<B>() maps requests for A to one shared B; BindSelf registers a type
		// under its own type.
		GetContainer().Bind<IServiceRequestFactory>().AsSingle<ShipCombatInstaller>();
		GetContainer().Bind<SeasonRequestFactory>().AsSingle<ServiceRelationFactory>();
		// Bound again to the same implementation in BindGameModeServices.
		GetContainer().Bind<NetworkSessionInfo>().AsSingle<GameModeBootstrap>();
		GetContainer().Bind<GameContextRoot>().AsSingle<PauseMenuController>();
		GetContainer().Bind<IInventoryProvider>().AsSingle<ScoreEventRelay>();
		GetContainer().Bind<ArenaBuildStateBase>().AsSingle<InitialisationEngine>();
		GetContainer().Bind<IFrameworkLifecycle>().AsSingle<DelayedTargetHandler>();
		GetContainer().BindSelf<SpectatorHintController>();
		GetContainer().BindSelf<RespawnViewController>();
		GetContainer().BindSelf<ProgressTimer>();
		GetContainer().BindSelf<CubeBonusRequestSender>();
		GetContainer().BindSelf<LobbyService>();
		GetContainer().BindSelf<HealAssistTracker>();
		GetContainer().Bind<IInputMaskService>().AsSingle<AllowAllInputMask>();
		// This instance is created as soon as binding runs. Its NetworkCommandBootstrapper is
		// given this same container and false.
		GetContainer().Bind<ISimpleEventSource>().AsInstance<MultiplayerStartup>(new MultiplayerStartup(new NetworkCommandBootstrapper(GetContainer(), false)));
		GetContainer().BindSelf<CharacterInputComponent>();
		GetContainer().BindSelf<CharacterInputHandler>();
		GetContainer().BindSelf<ProgressNotifier>();
		GetContainer().BindSelf<PingEventRelay>();
		GetContainer().BindSelf<IPingSource>();
		GetContainer().BindSelf<GameObjectBroadcaster2>();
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
		GetContainer().Bind<ErrorDialogPresenter>().AsInstance<ErrorDialogPresenter>(new ErrorDialogPresenter());
		GetContainer().BindSelf<TeamDeathmatchStatsPresenter>();
		GetContainer().BindSelf<RespawnHealEffectPresenter>();
		GetContainer().BindSelf<DualFloatEvent>();
		GetContainer().BindSelf<ItemObservable2>();
		GetContainer().BindSelf<DataObservable>();
		GetContainer().BindSelf<IntObservable5>();
		GetContainer().Bind<GuiComponentFactory>().AsSingle<GuiComponentFactory2>();
		GetContainer().Bind<IMinimapView>().AsSingle<MinimapPresenter>();
		// MusicController2 is registered under IChatHandler2 here and under its own type on the
		// next line.
		GetContainer().Bind<IChatHandler2>().AsSingle<MusicController2>();
		GetContainer().BindSelf<MusicController2>();
		// Must run during binding, because it creates the respawn observable that
		// RegisterSecondaryEngines uses.
		BindGameModeServices();
	}

	public override void BindAdditionalServices()
	{
		GetContainer().Bind<INetworkCommandDispatcher>().AsSingle<NetworkEventRelay>();
		GetContainer().Bind<INetworkEventDispatcher>().AsSingle<NetworkEventDispatcher>();
		GetContainer().Bind<SpawnPointProvider>().AsSingle<SpawnPointSelector>();
		GetContainer().Bind<InputFeed>().AsSingle<TimeService>();
		GetContainer().Bind<ConfigurationService>().AsSingle<LobbyPlayerListPresenter2>();
		GetContainer().BindSelf<WeaponsStartup>();
		GetContainer().BindSelf<PreloadService>();
	}

	/// <summary>
	/// Each object is built through the bindings above and added to the ticker.
	/// </summary>
	public override void RegisterTickedEngines()
	{
		ticker.Add(GetContainer().Build<LobbyCountdownTicker>());
		ticker.Add(GetContainer().Build<DefendBaseBonusTicker>());
		ticker.Add(GetContainer().Build<TeamMateBonusProtector>());
		ticker.Add(GetContainer().Build<HealCubesBonusRequester>());
		ticker.Add(GetContainer().Build<PingMonitor>());
		ticker.Add(GetContainer().Build<AimTicker>());
	}

	public override void RegisterSecondaryEngines()
	{
		// Engines are constructed here, and Inject then fills their injected members before
		// AddEngine. _respawnObservable comes from BindGameModeServices. Only the engines also
		// passed to ticker.Add are ticked.
		var respawnEngine = GetContainer().Inject<RespawnEngine>(new RespawnEngine(new SimpleObserver(_respawnObservable)));
		enginesRoot.AddEngine(respawnEngine);

		var autoRegenEngine = GetContainer().Inject<AutoRegenEngine>(new AutoRegenEngine());
		enginesRoot.AddEngine(autoRegenEngine);
		ticker.Add(autoRegenEngine);

		var assistBonusEngine = GetContainer().Inject<AssistBonusEngine>(new AssistBonusEngine());
		enginesRoot.AddEngine(assistBonusEngine);

		var destroyedCubesBonusEngine = GetContainer().Inject<AiDestroyedCubesBonusEngine>(new AiDestroyedCubesBonusEngine());
		enginesRoot.AddEngine(destroyedCubesBonusEngine);
		ticker.Add(destroyedCubesBonusEngine);

		var protectTeamMateBonusEngine = GetContainer().Inject<ProtectTeamMateBonusEngine>(new ProtectTeamMateBonusEngine());
		enginesRoot.AddEngine(protectTeamMateBonusEngine);
		ticker.Add(protectTeamMateBonusEngine);

		var healCubesBonusEngine = GetContainer().Inject<HealCubesBonusEngine>(new HealCubesBonusEngine());
		enginesRoot.AddEngine(healCubesBonusEngine);
		ticker.Add(healCubesBonusEngine);

		var healingAssistEngine = GetContainer().Inject<HealingAssistEngine>(new HealingAssistEngine());
		enginesRoot.AddEngine(healingAssistEngine);

		var machineStateEngine = GetContainer().Inject<MachineStateEngine>(new MachineStateEngine());
		enginesRoot.AddEngine(machineStateEngine);
		ticker.Add(machineStateEngine);

		var thrusterStateEngine = GetContainer().Inject<ThrusterStateEngine>(new ThrusterStateEngine());
		enginesRoot.AddEngine(thrusterStateEngine);
		ticker.Add(thrusterStateEngine);

		var hardwareStateEngine = GetContainer().Inject<HardwareStateEngine>(new HardwareStateEngine());
		enginesRoot.AddEngine(hardwareStateEngine);
		ticker.Add(hardwareStateEngine);

		var weaponStateEngine = GetContainer().Inject<WeaponStateEngine>(new WeaponStateEngine());
		enginesRoot.AddEngine(weaponStateEngine);

		var arenaStateEngine = GetContainer().Inject<ArenaStateEngine>(new ArenaStateEngine());
		enginesRoot.AddEngine(arenaStateEngine);
		ticker.Add(arenaStateEngine);

		var weaponCategoryEngine = GetContainer().Inject<AIWeaponCategoryEngine>(new AIWeaponCategoryEngine());
		enginesRoot.AddEngine(weaponCategoryEngine);

		// The three observables are resolved from the container, wrapped in their observer types,
		// and passed together to BotSeasonEngine.
		var itemObservable = GetContainer().Build<ItemObservable2>();
		var dataObservable = GetContainer().Build<DataObservable>();
		var intObservable = GetContainer().Build<IntObservable5>();
		var matchStatsObserver = new MatchStatsObserver(itemObservable);
		var serverEventObserver = new ServerEventObserver(dataObservable);
		var speedTierObserver = new SpeedTierObserver(intObservable);
		var botSeasonEngine = GetContainer().Inject<BotSeasonEngine>(new BotSeasonEngine(matchStatsObserver, serverEventObserver, speedTierObserver));
		enginesRoot.AddEngine(botSeasonEngine);
		// Set in RegisterLegacyEngines, which adds this same engine too; this is null if that step
		// has not run.
		enginesRoot.AddEngine(_arenaSyncEngine);

		// One ShopObservable2 connects the two spawn engines: PlayerSpawnEngine receives it
		// directly, and ShopSpawnEngine receives it through an ObservableAdapter.
		var shopObservable = new ShopObservable2();
		var shopObserver = new ObservableAdapter(shopObservable);
		var playerSpawnEngine = GetContainer().Inject<PlayerSpawnEngine>(new PlayerSpawnEngine(shopObservable));
		enginesRoot.AddEngine(playerSpawnEngine);
		ticker.Add(playerSpawnEngine);

		var shopSpawnEngine = GetContainer().Inject<ShopSpawnEngine>(new ShopSpawnEngine(shopObserver));
		enginesRoot.AddEngine(shopSpawnEngine);
		ticker.Add(shopSpawnEngine);

		var visibilityEngine = GetContainer().Inject<AIVisibilityEngine>(new AIVisibilityEngine());
		enginesRoot.AddEngine(visibilityEngine);
		ticker.Add(visibilityEngine);

		var aiStunEngine = GetContainer().Inject<AIStunEngine>(new AIStunEngine());
		enginesRoot.AddEngine(aiStunEngine);

		// The EMP stun engine is added as an engine and also registered to be told when the
		// framework is destroyed.
		var stunnedMachineObserver = new StunnedMachineObserver(stunnedObservable);
		var empStunEngine = GetContainer().Inject<EmpStunEngine>(new EmpStunEngine(true, stunnedMachineObserver));
		enginesRoot.AddEngine(empStunEngine);
		contextNotifier.AddFrameworkDestructionListener(empStunEngine);
	}

	public override void RegisterLegacyEngines()
	{
		// Kept in a field because RegisterSecondaryEngines adds the same instance.
		_arenaSyncEngine = GetContainer().Inject<ArenaSyncEngine>(new ArenaSyncEngine());
		GetEnginesRoot().AddEngine(_arenaSyncEngine);

		// The arena build state is both an engines-root component and one of the two HUD screens,
		// next to the GameContextRoot resolved from its binding.
		_arenaBuildState = GetContainer().Build<ArenaBuildStateBase>();
		GetEnginesRoot().AddComponent(_arenaBuildState);
		GetContainer().Build<GuiScreenService>().RegisterScreens(new IHudState[] { GetContainer().Build<GameContextRoot>() as IHudState, _arenaBuildState });

		var lifeCycleEngine = GetContainer().Inject<LifeCycleEngine>(new LifeCycleEngine());
		GetEnginesRoot().AddEngine(lifeCycleEngine);

		var expiringObjectEngine = GetContainer().Inject<ExpiringObjectEngine>(new ExpiringObjectEngine());
		GetEnginesRoot().AddEngine(expiringObjectEngine);
		ticker.Add(expiringObjectEngine);

		var mapPingEngine = GetContainer().Inject<MapPingEngine>(new MapPingEngine());
		GetEnginesRoot().AddEngine(mapPingEngine);
		ticker.Add(mapPingEngine);

		var planetEngine = GetContainer().Inject<PlanetEngine>(new PlanetEngine());
		GetEnginesRoot().AddEngine(planetEngine);

		var aiEngine = GetContainer().Inject<AiEngine>(new AiEngine());
		GetEnginesRoot().AddEngine(aiEngine);
		ticker.Add(aiEngine);

		var minimapPingEngine = GetContainer().Inject<MinimapPingEngine>(new MinimapPingEngine());
		GetEnginesRoot().AddEngine(minimapPingEngine);
		ticker.Add(minimapPingEngine);

		var pingSelectionEngine = GetContainer().Inject<PingSelectionEngine>(new PingSelectionEngine());
		GetEnginesRoot().AddEngine(pingSelectionEngine);
		ticker.Add(pingSelectionEngine);

		var pingController = GetContainer().Inject<PingController>(new PingController());
		GetEnginesRoot().AddEngine(pingController);
		ticker.Add(pingController);

		GetContainer().Inject<AudioEventHandler>(new AudioEventHandler());

		var characterInputComponent = GetContainer().Build<CharacterInputComponent>();
		GetEnginesRoot().AddComponent(characterInputComponent);
		var pingOverlayComponent = GetContainer().Build<PingOverlayComponent>();
		GetEnginesRoot().AddComponent(pingOverlayComponent);
		var battleStatsSource = GetContainer().Build<BattleStatsSource>();
		GetEnginesRoot().AddComponent(battleStatsSource);
		var blkObserver = GetContainer().Build<IBlkObserver>();
		GetEnginesRoot().AddComponent(blkObserver);
		var componentBase = GetContainer().Build<ComponentBase>();
		GetEnginesRoot().AddComponent(componentBase);

		// The loader is registered for both framework initialization and framework destruction.
		_remoteDataLoader = GetContainer().Inject<RemoteDataLoader>(new RemoteDataLoader());
		contextNotifier.AddFrameworkInitializationListener(_remoteDataLoader);
		contextNotifier.AddFrameworkDestructionListener(_remoteDataLoader);

		// Runs last and builds from the OneShotWorldSwitch binding to ArenaWorldSwitch set in
		// BindGameModeServices.
		BuildWorldSwitch();
	}

	public override void OnInitializationComplete()
	{
		// Builds three objects by looked-up names. Only the third is kept, and its first child
		// becomes the social GUI root given to SocialGuiBinder.
		gameObjectFactory.Build(StringLookup.Lookup(1458701942));
		gameObjectFactory.Build(StringLookup.Lookup(1458701864));
		GameObject socialGui = gameObjectFactory.Build(StringLookup.Lookup(1458702074)).transform.GetChild(0).gameObject;
		var socialGuiBinder = GetContainer().Inject<SocialGuiBinder>(new SocialGuiBinder());
		socialGuiBinder.InitializeSocialGui(socialGui);
	}

	/// <summary>
	/// These objects are built only for their creation; none is stored except the IntroVoPlayer.
	/// </summary>
	public override void InjectLateDependencies()
	{
		GetContainer().Build<CubeBonusRequestSender>();
		GetContainer().Build<LobbyService>();
		GetContainer().Build<HealAssistTracker>();
		GetContainer().Build<InGameStatTracker>();
		GetContainer().Build<WeaponsStartup>();
		GetContainer().Build<SoundEventController>();
		GetContainer().Build<ISimpleEventSource>();
		GetContainer().Build<ServiceBootstrap>();
		_introVoPlayer = GetContainer().Inject<IntroVoPlayer>(new IntroVoPlayer());
	}

	void BindGameModeServices()
	{
		GetContainer().Bind<AIBotEntityBuilderBase>().AsSingle<AIBotEntityBuilder>();
		GetContainer().Bind<EntityBuildStrategy>().AsSingle<AIBotEntityBuilder2>();
		GetContainer().BindSelf<LoadoutBuilder>();
		GetContainer().Bind<IDispatcherService>().AsSingle<DispatcherBehaviour>();
		GetContainer().Bind<MachineLoader>().AsSingle<PassThroughResolver>();
		GetContainer().Bind<NetworkSessionInfo>().AsSingle<GameModeBootstrap>();
		GetContainer().Bind<OneShotWorldSwitch>().AsSingle<ArenaWorldSwitch>();
		GetContainer().Bind<SocialChatPresenter>().AsSingle<BattleEngine>();
		GetContainer().BindSelf<ConsoleCommandSetup>();
		_respawnObservable = new RespawnObservable();
		// Created once and bound as this instance, so RespawnEngine's SimpleObserver and injected
		// consumers share it.
		GetContainer().Bind<RespawnObservable>().AsInstance<RespawnObservable>(_respawnObservable);
		GetContainer().BindSelf<InGameStatTracker>();
	}

	void BuildWorldSwitch()
	{
		var worldSwitch = GetContainer().Build<OneShotWorldSwitch>();
		GetEnginesRoot().AddComponent(worldSwitch);
	}

	private ArenaBuildStateBase _arenaBuildState;
	private TeamBaseAudioNotifier _teamBaseAudioNotifier;
	private RemoteDataLoader _remoteDataLoader;
	private RespawnObservable _respawnObservable;
	private ArenaSyncEngine _arenaSyncEngine;
	private IntroVoPlayer _introVoPlayer;
}
