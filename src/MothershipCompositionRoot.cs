/*
 * Wires the hub scene: the constructor fills the installer's container, registers the screens and
 * tickables, and builds GameStartup last, once every binding exists. The context then calls
 * OnContextCreated to inject the scene's behaviours, OnContextInitialized to build the social GUI
 * and report the framework ready, and OnContextDestroyed to report it gone. Behaviours added or
 * removed later pass through the hierarchy listener, which injects them and keeps the components
 * of enginesRoot in step. The installer's container, the engines root and the ticker are the state
 * that all of these share.
 */
using Svelto.Command;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Composes the hub: the hub's installer, MainInstaller, gives the container and binds the startup
/// services; each other type that the hub's classes inject is bound here to the class that
/// implements it. The hub's screens are registered with the navigator, its shortcut keys are
/// ticked, and when the context starts the framework is initialized, which runs GameStartup's
/// sequence.
/// </summary>
internal sealed partial class MothershipCompositionRoot : ICompositionRoot, IUnityContextHierarchyChangedListener
{
    /// <summary>
    /// Owns the container and the context notifier that every later step reads.
    /// </summary>
    private readonly MainInstaller installer = new MainInstaller();
    /// <summary>
    /// Holds the input engines and the components registered here and by the hierarchy listener.
    /// </summary>
    private readonly Svelto.ES.Legacy.EnginesRoot enginesRoot = new Svelto.ES.Legacy.EnginesRoot();
    /// <summary>
    /// One ticker instance, also bound into the container, so anything that injects ITicker gets
    /// this same object.
    /// </summary>
    private readonly ITicker ticker = new LegacyTickerAdapter();

    public MothershipCompositionRoot()
    {
        // The same observable instance is bound and handed to the installer, so both sides see one
        // object.
        InvalidPlacementObservable invalidPlacementObservable = new InvalidPlacementObservable();
        IContainer container = installer.GetContainer();
        // The notifier bound here is the installer's own, the one OnContextInitialized and
        // OnContextDestroyed notify through.
        container.Bind<IContextNotifer>().AsInstance(installer.GetContextNotifier());
        container.Bind<IGameObjectFactory>().AsInstance(new GameObjectFactory(this));
        container.Bind<IMonoBehaviourFactory>().AsInstance(new MonoBehaviourFactory(this));
        container.Bind<ITicker>().AsInstance(ticker);
        // CommandFactory is bound as a single type rather than as an instance built here.
        container.Bind<ICommandFactory>().AsSingle<CommandFactory>();
        container.Bind<InvalidPlacementObservable>().AsInstance(invalidPlacementObservable);
        // The installer's own bindings follow the basic ones above.
        installer.BindDependencies(invalidPlacementObservable);
        BindServices(container);
        // BindGarage runs between the services and the cube catalog.
        BindGarage(container);
        // Runs after BindServices, which binds CubeCatalog to CubeTypeRegistry2 for the answer to
        // build.
        InitializeCubeCatalog(container);
        installer.BuildRoot();
        // The installer's root must be built before its composition root is created; the result is
        // the first screen registered.
        CompositionRoot3 topBar = installer.CreateCompositionRoot();

        // Resolved through the ScreenNavigator binding made in BindServices.
        ScreenNavigator screenNavigator = container.Build<ScreenNavigator>();
        // The navigator receives every hub screen at once, the top bar first; types not statically
        // IHudState are converted with as, which gives null for a built object that does not
        // implement it.
        screenNavigator.RegisterScreens(new IHudState[]
        {
            topBar as IHudState,
            container.Build<GameContextRoot>() as IHudState,
            container.Build<FrameworkFlag>() as IHudState,
            container.Build<GarageScreenComponent>(),
            container.Build<PremiumStatusComponent>(),
            container.Build<InventoryScreenComponent>(),
            container.Build<IMachineSync>() as IHudState,
            container.Build<ForgeScreenComponent>(),
            container.Build<PaintColorSelectorScreen>(),
            container.Build<WeaponReorderScreen>(),
            container.Build<RecyclerScreenComponent>(),
            container.Build<RobotScreenComponent>(),
            container.Build<RobotOptionsScreenPresenter>(),
            container.Build<EnterPlanetController>(),
            container.Build<CustomGameScreenPresenter>(),
            container.Build<SettingsScreenComponent>(),
            container.Build<ControlsScreenPresenter>(),
            container.Build<InfoDialogComponent>(),
            container.Build<PopUpScreenComponent>(),
            container.Build<EnterCodeScreenController>(),
            container.Build<PromoCodeAwardPresenter>(),
            container.Build<CrateScreenPresenter>(),
            container.Build<LeagueScreenComponent>(),
            container.Build<LeagueRewardsComponent>(),
            container.Build<ClanSeasonRewardPresenter>(),
            container.Build<BattleExperienceScreen2>(),
            container.Build<BrawlDetailsPresenter2>(),
            container.Build<BundleAwardScreen>(),
            container.Build<MothershipTutorialController>(),
            container.Build<AvatarSelectionScreen>(),
            container.Build<BattleCountdownScreen>()
        });

        // The input engines poll the keys and tell the listening components; the shortcut ticker
        // reads the screen keys itself. The other tickables of the hub tick with them.
        InputEnginesHost inputEnginesHost = new InputEnginesHost(container.Build<EnabledState>(), container.Inject(new CharacterInputMapper(container.Build<IModeSwitcher>())), container.Inject(new WorldSwitchInputComponent()), new MouseInputHandler(), container.Inject(new EditingInputReader()));
        // The input host is both an engine of enginesRoot and a tickable, so it is registered in
        // both places.
        enginesRoot.AddEngine(inputEnginesHost);
        ticker.Add(inputEnginesHost);
        // The shortcut ticker and the screens after it tick on the same ticker as the input host.
        ticker.Add(container.Build<ShortcutInputTicker>());
        ticker.Add(container.Build<GarageSlotController2>());
        ticker.Add(container.Build<PremiumTimer>());
        ticker.Add(container.Build<CountdownDialog>());
        ticker.Add(container.Build<ControlsScreenPresenter>());
        ticker.Add(container.Build<WeaponReorderScreen>());
        ticker.Add(container.Build<PhysicsCollisionTicker>());
        // ShortCutHandler joins enginesRoot directly as a component rather than through the
        // hierarchy listener.
        enginesRoot.AddComponent(container.Build<ShortCutHandler>());
        // Garage input listeners are added after the ticker entries and the shortcut handler are
        // in place.
        AddGarageInputListeners(container);

        // Built last, after every binding, screen and tickable is in place, so whatever it
        // resolves is already registered.
        container.Build<GameStartup>();
    }

    /// <summary>
    /// The cube database is built from the cube list, which the login's preload has loaded, so
    /// that it is full before the framework is initialized.
    /// </summary>
    private static void InitializeCubeCatalog(IContainer container)
    {
        // The request comes from the container's request factory rather than being constructed
        // directly.
        CubeTypesRequest cubeList = container.Build<IServiceRequestFactory>().Create<CubeTypesRequest>();
        // The answer is attached before Execute so the callback is set whenever the reply arrives;
        // it converts the cube list and fills the catalog.
        cubeList.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(types => container.Build<CubeCatalog>().Initialize(CubeTypeData.FromCubeList(types))));
        cubeList.Execute();
    }

    private static void BindServices(IContainer container)
    {
        // ScreenNavigator and GuiScreenService are both served by GuiScreenManager2.
        container.Bind<ScreenNavigator>().AsSingle<GuiScreenManager2>();
        container.Bind<GuiScreenService>().AsSingle<GuiScreenManager2>();
        // BindSelf binds a class under its own type.
        container.BindSelf<HudVisibilityService>();
        container.Bind<IModeSwitcher>().AsSingle<CursorModeController>();
        // WorldSwitchNotifier is served by WorldSwitchController, which is also bound under its
        // own type on the next line.
        container.Bind<WorldSwitchNotifier>().AsSingle<WorldSwitchController>();
        container.BindSelf<WorldSwitchController>();
        container.BindSelf<WeaponTargetMap>();
        container.BindSelf<EnabledState>();
        container.BindSelf<LoadingScreenController>();
        container.BindSelf<QuitNotifier>();
        container.Bind<FlagHandlerBase>().AsSingle<NullFlagHandler>();
        container.BindSelf<StartupFlow>();
        container.BindSelf<SessionTracker>();
        container.BindSelf<VisibleCubeTracker>();

        // Data services of the account, the cubes and the config.
        container.Bind<ServiceContext>().AsSingle<ServiceRelationsFactory>();
        container.Bind<ChatServiceProvider>().AsSingle<WrappedRequestFactory>();
        container.BindSelf<SocialEventListener>();
        container.Bind<IBindingContext>().AsSingle<DependencyBindings>();
        container.Bind<ChatEventBus>().AsSingle<CimStrategyProvider>();
        container.BindSelf<ChatEventObserver>();
        container.Bind<ChatEventSource>().AsSingle<GameBindings>();
        container.Bind<ChatPreferences>().AsSingle<GameServiceRequestFactory>();
        container.Bind<ClanMessageSource>().AsSingle<MatchRulesFactory>();
        container.BindSelf<WebServicesEventObserver>();
        container.Bind<IPhotonEventDispatcher>().AsSingle<WebServicesEventBindings>();
        container.Bind<ITimestampListener>().AsSingle<ServerTimeService>();
        container.Bind<AppConfig>().AsSingle<CubeCountRegistry>();
        container.Bind<BrawlService>().AsSingle<CapacityTracker>();
        container.BindSelf<CapacityDispatcher>();
        container.BindSelf<UIntChangeObserver>();
        // CubeCatalog resolves to CubeTypeRegistry2, the object that InitializeCubeCatalog's
        // answer fills.
        container.Bind<CubeCatalog>().AsSingle<CubeTypeRegistry2>();
        container.Bind<IVoxelGrid>().AsSingle<CubeRegistry>();
        container.Bind<CubeFactory>().AsSingle<CubeFactory2>();
        container.Bind<ICubeForgeService>().AsSingle<CubeForgeService>();
        container.Bind<ICubeLootTable>().AsSingle<CubeRarityCache>();
        container.Bind<ICubeValueProvider>().AsSingle<CubeRarityCatalog>();
        container.BindSelf<CubeCache>();
        container.BindSelf<CubeRegistry2>();
        container.BindSelf<CubeTypeRegistry>();
        container.BindSelf<ItemCatalog>();
        container.BindSelf<ItemSpriteCatalog>();
        container.BindSelf<InventoryLoader>();
        container.BindSelf<GameDataLoader>();
        container.BindSelf<FrameRateSettings>();
        container.BindSelf<AudioSettings>();
        container.BindSelf<PrivacySettings>();
        container.BindSelf<PremiumTimer>();
        container.BindSelf<TimeCallbackRegistrar>();
        container.BindSelf<LifecycleCallbackRelay>();
        container.BindSelf<ImageLoader>();
        container.BindSelf<BrawlStateObservable>();
        container.BindSelf<AvatarObserverHub>();
        container.BindSelf<Stats>();
        container.BindSelf<Ads>();
        container.BindSelf<Input2>();
        container.BindSelf<LocalizationListener>();
        container.BindSelf<CommandRouter>();
        container.BindSelf<NetworkEvents>();
        container.BindSelf<Mothership.InitialLoginAnalytics>();
        // Achievements go to the Steam achievement manager.
        container.Bind<Achievements.IAchievementManager>().AsSingle<Simulation.Achievements.SteamAchievementManager>();

        // The garage, its robots and the build mode.
        container.BindSelf<GarageMediator>();
        container.BindSelf<GarageScreenComponent>();
        container.BindSelf<GarageSlotController2>();
        container.BindSelf<SlotRegistry>();
        container.BindSelf<SlotThumbnailManager>();
        container.BindSelf<ThumbnailRequester>();
        container.BindSelf<OrderedIdList>();
        container.BindSelf<CategoryObservable>();
        container.BindSelf<LoadingFlowController>();
        container.BindSelf<RobotLoader>();
        container.BindSelf<PrebuiltRobotPanel>();
        container.BindSelf<CubeBuildController>();
        // IMachineSync is served by RobotShopController, which is also registered with the
        // navigator as a screen.
        container.Bind<IMachineSync>().AsSingle<RobotShopController>();
        container.BindSelf<CameraOrbitController>();
        // CubePlacementService is bound under CubeEventsSource and under its own type, so it can
        // be injected as either.
        container.Bind<CubeEventsSource>().AsSingle<CubePlacementService>();
        container.BindSelf<CubePlacementService>();
        container.BindSelf<CubeRotationNotifier>();
        container.BindSelf<CubeRotationService>();
        container.BindSelf<CubeTypeEvents>();
        container.BindSelf<CubeColorManager>();
        container.BindSelf<PaintFillAnimator>();
        container.BindSelf<GameObjectPool>();
        container.BindSelf<WeaponReorderController>();
        container.BindSelf<WeaponReorderScreen>();
        container.BindSelf<ActivableItemTracker>();
        container.BindSelf<SpeedViewController>();
        container.BindSelf<CpuPowerGaugePresenter>();
        container.BindSelf<MothershipController>();
        container.BindSelf<ItemChangeObserver>();
        container.BindSelf<AvatarVisibility>();
        container.BindSelf<AvatarVisibilityEvents>();
        container.BindSelf<CubeInventory>();
        container.BindSelf<ForgeCart>();
        container.BindSelf<PhysicsCollisionTicker>();
        container.BindSelf<PremiumStatusComponent>();
        container.BindSelf<InventoryScreenComponent>();
        container.BindSelf<BuildScreenController>();
        container.BindSelf<PaintColorSelectorScreen>();
        container.BindSelf<PaintToolPresenter>();
        container.BindSelf<RecyclerScreenComponent>();
        container.BindSelf<ForgeScreenComponent>();
        container.BindSelf<CubeForgeScreens>();
        container.BindSelf<CubeForgeBasket>();
        container.BindSelf<GarageOptionsPresenter>();
        container.BindSelf<ThumbnailUploadPresenter>();
        container.BindSelf<RobotShopDialogPresenter>();
        container.BindSelf<PremiumBonusScreenController>();
        container.BindSelf<RobotScreenComponent>();
        container.BindSelf<RobotOptionsScreenPresenter>();
        container.BindSelf<NewRobotOptionsPresenter>();
        container.BindSelf<MothershipTutorialController>();
        container.BindSelf<GuiScreenContext>();
        container.BindSelf<BuildModeShortcutHintsObserveable>();
        container.BindSelf<TutorialPlacementValidator>();
        // TutorialPlacementValidator likewise serves both as itself and as IPlacementValidator.
        container.Bind<IPlacementValidator>().AsSingle<TutorialPlacementValidator>();
        container.BindSelf<GhostCubeService>();
        container.BindSelf<CubeCategoryFilter>();
        container.BindSelf<Mothership.GUI.Inventory.CubeSelector>();
        container.BindSelf<MirrorModeController>();
        container.BindSelf<CenterOfMassToggle>();

        // The play screen, game modes, custom games and their parties.
        container.BindSelf<EnterPlanetController>();
        container.BindSelf<GameModeController>();
        container.BindSelf<GameModeAvailabilityChecker>();
        container.BindSelf<CpuLimitAvailabilityCheck>();
        container.BindSelf<CountdownDialog>();
        container.BindSelf<InfoDialogComponent>();
        container.BindSelf<CustomGameScreenPresenter>();
        container.BindSelf<CustomGameOptionsBuilder>();
        container.BindSelf<CustomGamePartyPresenter>();
        // The game-mode and join-session observables can each be injected as the generic
        // Observable type and as their own class.
        container.Bind<Observable<GameModeType>>().AsSingle<GameModeObservable>();
        container.BindSelf<GameModeObservable>();
        container.BindSelf<GameModeObserver>();
        container.Bind<Observable<JoinSessionEvent>>().AsSingle<EventDispatcher3>();
        container.BindSelf<EventDispatcher3>();
        container.BindSelf<PlayerEventObserver>();
        container.BindSelf<BrawlLockController>();
        container.BindSelf<BrawlBinder>();
        container.BindSelf<BrawlDetailsPresenter>();
        container.BindSelf<BrawlDetailsPresenter2>();

        // The lobby: the battle queue, the battle countdown and the way into the battle found.
        container.BindSelf<PhotonLobby>();
        container.BindSelf<BattleCountdownScreen>();
        container.BindSelf<LobbyPresenter>();
        container.BindSelf<SignalEvents>();
        container.BindSelf<ItemCatalogService>();
        container.BindSelf<PopupFadeController>();
        container.BindSelf<ElapsedTimer>();
        // Each network interface of the lobby is served by the class named in its AsSingle.
        container.Bind<ServiceRelationRegistry>().AsSingle<ServiceRelations>();
        container.Bind<FactoryBase>().AsSingle<BxyFactory>();
        container.BindSelf<LobbyEventListener>();
        container.Bind<IEngineRegistry>().AsSingle<GameEngineBindings>();
        container.Bind<NetworkCommandBinder>().AsSingle<NetworkClientStarter>();
        container.Bind<INetworkCommandDispatcher>().AsSingle<NetworkCommandDispatcher>();
        container.BindSelf<ConnectionIdRegistry>();
        container.Bind<NetworkSessionInfo>().AsSingle<FrameEventRelay>();

        // Rewards, crates, leagues, clans and the other screens of the start.
        container.BindSelf<CrateScreenPresenter>();
        container.BindSelf<PurchaseSynchronizer>();
        container.BindSelf<PromoCodeAwardPresenter>();
        container.BindSelf<PromotionClaimer>();
        container.BindSelf<EnterCodeScreenController>();
        container.BindSelf<BundleAwardScreen>();
        container.BindSelf<GameStartupTask>();
        container.BindSelf<ReviewRequestPresenter>();
        container.BindSelf<PopupPresenter>();
        container.BindSelf<LevelProgressAnimator>();
        container.BindSelf<LeagueScreenComponent>();
        container.BindSelf<LeagueRewardsComponent>();
        container.BindSelf<LeagueWidgetPresenter>();
        container.BindSelf<ClanScreenPresenter>();
        container.BindSelf<ClanSeasonRewardPresenter>();
        container.BindSelf<ClanRewardPresenter>();
        container.BindSelf<BattleExperienceScreen2>();
        container.BindSelf<BattleExperienceBinder>();
        container.Bind<GuiComponentFactory>().AsSingle<GuiComponentFactory2>();
        container.Bind<ComponentBuilder>().AsSingle<GenericListEntryFactory>();
        container.BindSelf<FriendScreenMediator>();
        container.BindSelf<TauntsMothershipController>();
        container.BindSelf<StartupCommand>();
        container.Bind<SocialChatPresenter>().AsSingle<MothershipChatPresenter>();
        container.BindSelf<ApplicationContextProvider>();
        container.BindSelf<ChatChannelCollection>();
        container.BindSelf<ChatService>();
        container.BindSelf<ChatInputBinder>();
        container.BindSelf<AudioEventPoster>();
        container.BindSelf<TrieTextFilter>();
        container.Bind<FriendsPresenterBase>().AsSingle<ConfirmDialogPresenter>();
        container.BindSelf<PartyPopupMenu>();
        container.BindSelf<GameModePresenter>();
        container.BindSelf<SettingsScreenComponent>();
        container.BindSelf<ControlsScreenPresenter>();
        container.BindSelf<InputActionsRepository>();
        container.BindSelf<PopUpScreenComponent>();
        container.BindSelf<AvatarSelectionScreen>();
        container.BindSelf<LocalAvatarPresenter>();
        container.BindSelf<AvatarCatalogService>();

        // The start and the hub's keys.
        container.BindSelf<GameStartup>();
        container.BindSelf<ShortcutInputTicker>();
        container.BindSelf<ShortCutHandler>();
        // Battle, shop, settings and social bindings follow the hub's own.
        BindBattleServices(container);
        BindShop(container);
        BindSettings(container);
        BindSocialServices(container);
    }

    void ICompositionRoot.OnContextCreated(UnityContext contextHolder)
    {
        // Every behaviour of the scene, inactive ones too, is injected before anything starts.
        foreach (MonoBehaviour behaviour in contextHolder.transform.GetComponentsInChildren<MonoBehaviour>(true))
        {
            // Null entries in the component list are skipped.
            if (behaviour != null)
                ((IUnityContextHierarchyChangedListener)this).OnMonobehaviourAdded(behaviour);
        }
        // The same container that injected the behaviours builds the party view.
        IContainer container = installer.GetContainer();
        // The party view is searched among inactive children too and must be present, since its
        // gameObject is read directly.
        container.Inject(new CustomGamePartyBuilder()).BuildPartyView(contextHolder.GetComponentInChildren<Mothership.GUI.CustomGames.CustomGamePartyGUIView>(true).gameObject);
    }

    /// <summary>
    /// The error reporter builds its dialog with the hub's factory; the social GUI is bound before
    /// the framework is initialized, so the startup finds its views.
    /// </summary>
    void ICompositionRoot.OnContextInitialized()
    {
        IContainer container = installer.GetContainer();
        ErrorReporter.pde(container.Build<IGameObjectFactory>());
        // The social GUI's root is the first child of the built object, not the object itself.
        GameObject socialGuiRoot = container.Build<IGameObjectFactory>().Build(StringLookup.Lookup(1458702074)).transform.GetChild(0).gameObject;
        // BuildSocial runs before the social GUI is bound, and the framework is reported
        // initialized only after both.
        BuildSocial(container);
        // The social GUI binder is injected by the container before it binds the views under
        // socialGuiRoot.
        container.Inject(new SocialGuiBinder()).InitializeSocialGui(socialGuiRoot);
        installer.GetContextNotifier().NotifyFrameworkInitialized();
    }

    void ICompositionRoot.OnContextDestroyed()
    {
        // Reports the framework's end through the same notifier that announced its start.
        installer.GetContextNotifier().NotifyFrameworkDeinitialized();
    }

    void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded(MonoBehaviour behaviour)
    {
        // Every added behaviour gets its dependencies; only IComponent ones also join enginesRoot.
        installer.GetContainer().Inject(behaviour);
        if (behaviour is Svelto.ES.Legacy.IComponent)
            enginesRoot.AddComponent(behaviour as Svelto.ES.Legacy.IComponent);
    }

    void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved(MonoBehaviour behaviour)
    {
        // Removal only takes IComponent behaviours out of enginesRoot; their injected dependencies
        // stay as they are.
        if (behaviour is Svelto.ES.Legacy.IComponent)
            enginesRoot.RemoveComponent(behaviour as Svelto.ES.Legacy.IComponent);
    }
}
