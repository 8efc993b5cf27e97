/*
 * Builds the game context through overrides of CompositionRoot. BindGameServices and
 * BindAdditionalServices map abstractions to single implementations or bind types to themselves.
 * The Register methods create engines through the container so their injected members are filled.
 * They add the engines to the engines root, and those needing per-frame updates to ticker.
 * OnInitializationComplete sets up the social GUI, and InjectLateDependencies resolves the event
 * source bound earlier.
 */
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class GameCompositionRoot : CompositionRoot
{
	public override void BindGameServices()
	{
		GetContainer().BindSelf<PreloadService>();
		GetContainer().Bind<GameContextRoot>().AsSingle<PauseMenuComponent>();
		GetContainer().Bind<IFrameworkLifecycle>().AsSingle<DelayedTargetHandler>();
		GetContainer().Bind<IServiceRequestFactory>().AsSingle<ShipCombatInstaller>();
		GetContainer().Bind<IInventoryProvider>().AsSingle<ScoreEventRelay>();
		GetContainer().Bind<PlayerLabelBase>().AsSingle<PlayerLabelUpdater>();
		// The StartupCheck instance is created here, with the container passed to its
		// bootstrapper, rather than constructed later by the container. InjectLateDependencies
		// resolves this same instance.
		GetContainer().Bind<ISimpleEventSource>().AsInstance(new StartupCheck(new NetworkCommandBootstrapper(GetContainer(), true)));
		GetContainer().Bind<IFsmRegistry>().AsSingle<FsmRegistry>();
		GetContainer().Bind<IInputMaskService>().AsSingle<InputMaskFilter>();
		GetContainer().BindSelf<CubeBonusRequestSender>();
		GetContainer().Bind<IPlayerDataService>().AsSingle<PlayerDataService>();
		GetContainer().BindSelf<SpectatorHintController>();
		GetContainer().BindSelf<RespawnViewController>();
		GetContainer().BindSelf<CharacterInputComponent>();
		GetContainer().BindSelf<CharacterInputHandler>();
		GetContainer().BindSelf<ProgressNotifier>();
		GetContainer().BindSelf<PingEventRelay>();
		GetContainer().BindSelf<IPingSource>();
		GetContainer().BindSelf<GameObjectBroadcaster2>();
		GetContainer().Bind<SocialChatPresenter>().AsSingle<BattleEngine>();
		GetContainer().BindSelf<ConsoleCommandSetup>();
		GetContainer().Bind<GuiComponentFactory>().AsSingle<GuiComponentFactory2>();
		GetContainer().BindSelf<RespawnHealEffectPresenter>();
		GetContainer().BindSelf<DualFloatEvent>();
		GetContainer().BindSelf<RespawnHealEffectPresenter>();
		GetContainer().BindSelf<LoadoutBuilder>();
		GetContainer().Bind<MachineLoader>().AsSingle<PassThroughResolver>();
		GetContainer().BindSelf<OneShotWorldSwitch>();
		GetContainer().Bind<IMinimapView>().AsSingle<MinimapPresenter>();
	}

	public override void RegisterTickedEngines()
	{
		// Inject fills the watchdog's dependencies before it is handed to ticker.
		ServerVersionWatchdog watchdog = GetContainer().Inject(new ServerVersionWatchdog());
		ticker.Add(watchdog);
	}

	public override void BindAdditionalServices()
	{
		GetContainer().Bind<INetworkCommandDispatcher>().AsSingle<NetworkEventRelay>();
		GetContainer().Bind<INetworkEventDispatcher>().AsSingle<NetworkEventDispatcher>();
		GetContainer().Bind<SpawnPointProvider>().AsSingle<RoundRobinSpawner>();
		GetContainer().Bind<InputFeed>().AsSingle<TimeService>();
	}

	public override void RegisterSecondaryEngines()
	{
		// The observer shares stunnedObservable with the stun engine it is passed to.
		StunnedMachineObserver stunnedObserver = new StunnedMachineObserver(stunnedObservable);
		// The same engine is added to the engines root and also registered with contextNotifier as
		// a framework-destruction listener.
		EmpStunEngine stunEngine = GetContainer().Inject(new EmpStunEngine(true, stunnedObserver));
		enginesRoot.AddEngine(stunEngine);
		contextNotifier.AddFrameworkDestructionListener(stunEngine);
	}

	public override void RegisterLegacyEngines()
	{
		// GameContextRoot resolves to PauseMenuComponent through the binding above. Each as cast
		// yields null for a resolved object that does not implement IHudState.
		GetContainer().Build<GuiScreenService>().RegisterScreens(new IHudState[]
		{
			GetContainer().Build<GameContextRoot>() as IHudState,
			GetContainer().Build<MatchService>() as IHudState
		});

		// Each engine is injected before being added to the root; some are also added to
		// ticker to be updated every frame.
		LifeCycleEngine lifeCycleEngine = GetContainer().Inject(new LifeCycleEngine());
		// LifeCycleEngine, like PlanetEngine below, is only added to the root and not to ticker.
		GetEnginesRoot().AddEngine(lifeCycleEngine);

		ExpiringObjectEngine expiringObjectEngine = GetContainer().Inject(new ExpiringObjectEngine());
		GetEnginesRoot().AddEngine(expiringObjectEngine);
		ticker.Add(expiringObjectEngine);

		MapPingEngine mapPingEngine = GetContainer().Inject(new MapPingEngine());
		GetEnginesRoot().AddEngine(mapPingEngine);
		ticker.Add(mapPingEngine);

		PlanetEngine planetEngine = GetContainer().Inject(new PlanetEngine());
		GetEnginesRoot().AddEngine(planetEngine);

		AiEngine aiEngine = GetContainer().Inject(new AiEngine());
		GetEnginesRoot().AddEngine(aiEngine);
		ticker.Add(aiEngine);

		MinimapPingEngine minimapPingEngine = GetContainer().Inject(new MinimapPingEngine());
		GetEnginesRoot().AddEngine(minimapPingEngine);
		ticker.Add(minimapPingEngine);

		PingSelectionEngine pingSelectionEngine = GetContainer().Inject(new PingSelectionEngine());
		GetEnginesRoot().AddEngine(pingSelectionEngine);
		ticker.Add(pingSelectionEngine);

		PingController pingController = GetContainer().Inject(new PingController());
		GetEnginesRoot().AddEngine(pingController);
		ticker.Add(pingController);

		// The components, unlike the engines above, come from Build, so the container constructs
		// them. CharacterInputComponent and OneShotWorldSwitch use their self bindings from
		// BindGameServices.
		ComponentBase componentBase = GetContainer().Build<ComponentBase>();
		GetEnginesRoot().AddComponent(componentBase);
		CharacterInputComponent characterInput = GetContainer().Build<CharacterInputComponent>();
		GetEnginesRoot().AddComponent(characterInput);
		PingOverlayComponent pingOverlay = GetContainer().Build<PingOverlayComponent>();
		GetEnginesRoot().AddComponent(pingOverlay);
		OneShotWorldSwitch worldSwitch = GetContainer().Build<OneShotWorldSwitch>();
		GetEnginesRoot().AddComponent(worldSwitch);
	}

	public override void OnInitializationComplete()
	{
		// The first child of the built object, not its root, is passed to the binder. GetChild(0)
		// fails if the built object has no children.
		GameObject socialGui = gameObjectFactory.Build(StringLookup.Lookup(1458702074)).transform.GetChild(0).gameObject;
		SocialGuiBinder binder = GetContainer().Inject(new SocialGuiBinder());
		binder.InitializeSocialGui(socialGui);
	}

	public override void InjectLateDependencies()
	{
		// This resolves the StartupCheck instance bound in BindGameServices. The returned value is
		// discarded.
		GetContainer().Build<ISimpleEventSource>();
	}
}
