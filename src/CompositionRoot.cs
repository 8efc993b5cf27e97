/*
 * Builds and wires one game context: the constructor clears static singletons, forces a garbage
 * collection and then runs ComposeRoot. ComposeRoot fills an IoC container with services, adds
 * tickables to a ticker, and registers engines in both a legacy engines root and a Svelto.ECS
 * engines root. Abstract hooks let a subclass add its own bindings, tickables and engines at fixed
 * points in that sequence. Observables are created once and shared through observer wrappers
 * between the engines that publish and those that listen. Later, Unity context callbacks inject
 * scene MonoBehaviours, build entities from descriptor holders, and send framework initialization
 * and destruction to the listeners registered here.
 */
using System;
using System.Diagnostics;
using Svelto.Command;
using Svelto.Context;
using Svelto.Context.Legacy;
using Svelto.ES.Legacy;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.IoC.Extensions.Context;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Implements three callback roles on one object. ICompositionRoot receives the context lifecycle,
/// IUnityContextHierarchyChangedListener receives MonoBehaviour add and remove events, and
/// IEntitySystemContext routes components into the container and the legacy root. Because it is
/// bound into its own container as IEntitySystemContext, anything the container builds can reach
/// these methods.
/// </summary>
internal abstract class CompositionRoot : ICompositionRoot, IUnityContextHierarchyChangedListener, IEntitySystemContext
{
  /// <summary>
  /// Assigned only by SetupContainer, the first step of ComposeRoot. Every later step, and every
  /// callback from the Unity context, resolves services through it, so none of them may run before
  /// that step.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private IContainer container;

  /// <summary>
  /// Called from SetupContainer right after the base service bindings and before BindRegistries.
  /// Bindings made here can use types already bound by BindServices.
  /// </summary>
  public abstract void BindGameServices();

  /// <summary>
  /// Last binding step of SetupContainer. It runs before any tickable or engine is built, so
  /// anything bound here can still be resolved by the base engines.
  /// </summary>
  public abstract void BindAdditionalServices();

  /// <summary>
  /// Called at the end of RegisterTickables, so a subclass's tickables are added to the ticker
  /// after the base set.
  /// </summary>
  public abstract void RegisterTickedEngines();

  /// <summary>
  /// Called at the end of SetupLegacyEngines, when the legacy engines root and the base input and
  /// UI engines already exist.
  /// </summary>
  public abstract void RegisterLegacyEngines();

  /// <summary>
  /// Called at the end of RegisterEngines, after every base ECS engine, including the aero and
  /// hover groups, has been added.
  /// </summary>
  public abstract void RegisterSecondaryEngines();

  /// <summary>
  /// Called inside BuildServices after the cube list request and the eager service builds, and
  /// before MenuRegistrationService and MatchResultReporter are created.
  /// </summary>
  public abstract void InjectLateDependencies();

  /// <summary>
  /// Runs from CompleteInitialization just before the context notifier tells the initialization
  /// listeners, so work done here comes before theirs.
  /// </summary>
  public abstract void OnInitializationComplete();

  public IContainer GetContainer()
  {
    return this.container;
  }

  private void SetContainer(IContainer value)
  {
    this.container = value;
  }

  /// <summary>
  /// The legacy Svelto.ES root. It is null until SetupLegacyEngines, so AddComponent,
  /// RemoveComponent and the AddComponent calls in RegisterEngines all depend on that step running
  /// first.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Svelto.ES.Legacy.IEnginesRoot legacyEnginesRoot;

  protected Svelto.ES.Legacy.IEnginesRoot GetEnginesRoot()
  {
    return this.legacyEnginesRoot;
  }

  private void SetEnginesRoot(Svelto.ES.Legacy.IEnginesRoot value)
  {
    this.legacyEnginesRoot = value;
  }

  /// <summary>
  /// Created in SetupContainer with this root as its argument, then bound as IGameObjectFactory and
  /// later handed to ErrorReporter when the context initializes.
  /// </summary>
  protected IGameObjectFactory gameObjectFactory;

  /// <summary>
  /// Assigned in SetupLegacyEngines from the container's ScreenNavigator2 binding, which resolves
  /// to GuiScreenManager.
  /// </summary>
  internal ScreenNavigator2 screenNavigator;

  /// <summary>
  /// Created in BindServices and also bound as an instance, so container consumers and the
  /// StunnedMachineObserver wrappers built here all see the same observable.
  /// </summary>
  protected StunnedObservable stunnedObservable;

  /// <summary>
  /// The Svelto.ECS root created in BindServices, bound as both IEnginesRoot and IEntityFactory and
  /// kept here. RegisterEngines, SetupLegacyEngines and HierarchyScanner use it directly instead of
  /// resolving it.
  /// </summary>
  protected Svelto.ECS.IEnginesRoot enginesRoot;

  /// <summary>
  /// Created in SetupContainer before anything is added. RegisterTickables, RegisterEngines and
  /// SetupLegacyEngines all add to this one instance.
  /// </summary>
  protected ITicker ticker;

  /// <summary>
  /// Kept after BuildServices resolves it, so the root holds a reference to this destruction
  /// listener for the lifetime of the context.
  /// </summary>
  private ModerationCommandBase startupLogger;

  /// <summary>
  /// Shared between the aud instance bound in BindServices and the BoolObserver given to
  /// MachineInputEngine in RegisterEngines. That one observable connects the two.
  /// </summary>
  private BoolObservable2 sharedBoolObservable;

  private MachineStunnedObservable machineStunnedObservable;

  /// <summary>
  /// Resolved in BuildServices and registered for both framework initialization and destruction.
  /// </summary>
  private emk frameworkListener;

  private ItemCategoryObservable itemCategoryObservable;

  private ClanSeasonObservable clanSeasonObservable;

  /// <summary>
  /// Created in BindServices. RegisterEngines wraps it in NetworkPlayerBlinkedObserver, which axf
  /// and TeleportEffectEngine both listen through.
  /// </summary>
  private CommandDispatcher commandDispatcher;

  /// <summary>
  /// Wrapped in one InnerChannelObserver in RegisterEngines. WeaponTargetingEngine, SpinEngine,
  /// ShotFxEngine and ShotEngine all share that one observer.
  /// </summary>
  private HitObservable hitObservable;

  /// <summary>
  /// Bound as an instance in BindServices. In RegisterEngines it is wrapped in IntObserver2 for
  /// axd.
  /// </summary>
  private IntObservable2 sharedIntObservable;

  private RemoteLocatorObservable remoteLocatorObservable;

  /// <summary>
  /// Created in BindServices and bound only through ObservableAdapter2. SpottingEngine gets the raw
  /// observable directly in RegisterEngines.
  /// </summary>
  private MatchStateObservable matchStateObservable;

  private ChatObservable chatObservable;

  private StateObservable stateObservable;

  private MenuRegistrationService menuRegistrationService;

  /// <summary>
  /// Set by a field initializer, which runs before the constructor body, so it already exists when
  /// Compose starts. SetupContainer passes it to the container and binds it, and it collects every
  /// framework initialization and destruction listener registered below.
  /// </summary>
  protected IContextNotifer contextNotifier = new ContextNotifier();

  /// <summary>
  /// The whole composition starts from the base constructor. Overrides of the abstract hooks are
  /// reached before any derived constructor body has run, so they can rely only on derived field
  /// initializers.
  /// </summary>
  protected CompositionRoot()
  {
    // Compose is handed to ExecutionTime.Log as a delegate instead of being called directly.
    ExecutionTime.Log(new Action(this.Compose));
  }

  /// <summary>
  /// Virtual, so a subclass can change the sequence. The order matters: the container must exist
  /// before anything is built, and the ticker before tickables are added. The legacy root must
  /// exist before RegisterEngines adds components to it, and engines must be registered before
  /// services are built and late dependencies injected.
  /// </summary>
  protected virtual void ComposeRoot()
  {
    // Creates the container and ticker and makes every binding, including the Svelto.ECS engines
    // root that later steps add to.
    this.SetupContainer();
    // Runs only after all bindings, because each tickable is resolved with Build from the
    // container.
    this.RegisterTickables();
    // Creates the legacy engines root, which RegisterEngines needs for its AddComponent calls.
    this.SetupLegacyEngines();
    this.RegisterEngines();
    // Starts the cube list request and creates the services that must exist before framework
    // initialization.
    this.BuildServices();
    this.CompleteComposition();
  }

  /// <summary>
  /// Scans the context's existing hierarchy once the context is created. The scanner captures the
  /// context and this root so that its ScanHierarchy method can be passed to ExecutionTime.Log as a
  /// parameterless action.
  /// </summary>
  void ICompositionRoot.OnContextCreated(UnityContext context)
  {
    CompositionRoot.HierarchyScanner scanner = new CompositionRoot.HierarchyScanner();
    scanner.context = context;
    scanner.compositionRoot = this;
    ExecutionTime.Log(new Action(scanner.ScanHierarchy));
  }

  /// <summary>
  /// Gives ErrorReporter the game object factory, then runs the derived hook and notifies the
  /// framework initialization listeners through CompleteInitialization.
  /// </summary>
  void ICompositionRoot.OnContextInitialized()
  {
    ErrorReporter.pde(this.gameObjectFactory);
    ExecutionTime.Log(new Action(this.CompleteInitialization));
  }

  /// <summary>
  /// Deinitialization listeners are notified before ErrorReporter.pdk is called.
  /// </summary>
  void ICompositionRoot.OnContextDestroyed()
  {
    this.contextNotifier.NotifyFrameworkDeinitialized();
    ErrorReporter.pdk();
  }

  /// <summary>
  /// Injection comes first so the component's dependencies are filled before the legacy root and
  /// its engines see it. It depends on both the container and the legacy root having been set up.
  /// </summary>
  void IEntitySystemContext.AddComponent(IComponent component)
  {
    this.GetContainer().Inject<IComponent>(component);
    this.GetEnginesRoot().AddComponent(component);
  }

  /// <summary>
  /// Removal touches only the legacy root; the container has no matching step.
  /// </summary>
  void IEntitySystemContext.RemoveComponent(IComponent component)
  {
    this.GetEnginesRoot().RemoveComponent(component);
  }

  /// <summary>
  /// A MonoBehaviour that is also an IComponent goes through AddComponent, which injects it and
  /// registers it with the legacy root. Any other MonoBehaviour is only injected.
  /// </summary>
  void IUnityContextHierarchyChangedListener.OnMonobehaviourAdded(MonoBehaviour behaviour)
  {
    if (behaviour is IComponent)
      ((IEntitySystemContext) this).AddComponent(behaviour as IComponent);
    else
      this.GetContainer().Inject<MonoBehaviour>(behaviour);
  }

  /// <summary>
  /// Only IComponent behaviours are registered with the legacy root on add, so only they need
  /// removing; others are ignored.
  /// </summary>
  void IUnityContextHierarchyChangedListener.OnMonobehaviourRemoved(MonoBehaviour behaviour)
  {
    if (!(behaviour is IComponent))
      return;
    ((IEntitySystemContext) this).RemoveComponent(behaviour as IComponent);
  }

  private void CompleteComposition()
  {
  }

  /// <summary>
  /// The container receives the context notifier. The game object factory and ticker are created
  /// before any binding because BindServices binds those exact instances.
  /// </summary>
  private void SetupContainer()
  {
    this.SetContainer(new ContextContainer(this.contextNotifier));
    this.gameObjectFactory = new GameObjectFactory(this);
    this.ticker = new LegacyTickerAdapter();
    // Binding the notifier lets container-built objects reach the same instance this root uses for
    // framework notifications.
    this.GetContainer().Bind<IContextNotifer>().AsInstance<IContextNotifer>(this.contextNotifier);
    // The base bindings come before the subclass's game bindings, the registries, and finally the
    // subclass's additional bindings.
    this.BindServices();
    this.BindGameServices();
    this.BindRegistries();
    this.BindAdditionalServices();
  }

  /// <summary>
  /// Makes every base binding. AsInstance binds an object created here. AsSingle maps an
  /// abstraction to an implementation type. BindSelf registers a concrete type under itself.
  /// Objects created here and also stored in fields are the ones RegisterEngines wraps in
  /// observers.
  /// </summary>
  private void BindServices()
  {
    // The MonoBehaviour factory, like the game object factory, takes this root as its constructor
    // argument.
    this.GetContainer().Bind<IMonoBehaviourFactory>().AsInstance<MonoBehaviourFactory>(new MonoBehaviourFactory(this));
    this.GetContainer().Bind<IGameObjectFactory>().AsInstance<IGameObjectFactory>(this.gameObjectFactory);
    // Binds this root, so anything that asks for IEntitySystemContext calls back into AddComponent
    // and RemoveComponent here.
    this.GetContainer().Bind<IEntitySystemContext>().AsInstance<CompositionRoot>(this);
    // The same root is also offered through a Svelto weak reference wrapper, for consumers that
    // ask for that type instead of the interface.
    this.GetContainer().Bind<Svelto.DataStructures.WeakReference<IEntitySystemContext>>().AsInstance(new Svelto.DataStructures.WeakReference<IEntitySystemContext>(this));
    this.GetContainer().Bind<ITicker>().AsInstance<ITicker>(this.ticker);
    this.GetContainer().Bind<CubeCatalog>().AsSingle<CubeTypeRegistry2>();
    this.GetContainer().Bind<IVoxelGrid>().AsSingle<CubeRegistry>();
    this.GetContainer().Bind<CubeFactory>().AsSingle<CubeFactory3>();
    this.GetContainer().Bind<IModeSwitcher>().AsSingle<CursorModeController>();
    this.GetContainer().Bind<ICommandFactory>().AsSingle<Svelto.IoC.CommandFactory>();
    this.GetContainer().Bind<WorldSwitchNotifier>().AsSingle<WorldSwitchController>();
    this.GetContainer().Bind<GameContextRoot>().AsSingle<PauseMenuComponent>();
    // One GuiScreenContext is shared by SimulationTutorialComponent and the
    // TutorialMessageObserver inside PopupController, so both work on the same context object.
    GuiScreenContext guiScreenContext = new GuiScreenContext();
    this.GetContainer().Bind<MatchService>().AsInstance<SimulationTutorialComponent>(new SimulationTutorialComponent(guiScreenContext));
    this.GetContainer().Bind<PopupController>().AsInstance<PopupController>(new PopupController(null, new TutorialMessageObserver(guiScreenContext)));
    this.GetContainer().Bind<IPlayerSession>().AsSingle<CombatActivityMonitor>();
    this.GetContainer().Bind<SoundPlayerBase>().AsSingle<SoundEffectPlayer>();
    this.GetContainer().Bind<FlagHandlerBase>().AsSingle<TimeScaleController>();
    this.GetContainer().Bind<SyncedValueBase>().AsSingle<ServerValueSync>();
    this.GetContainer().Bind<ServiceRelationRegistry>().AsSingle<ServiceRelations>();
    // The bindings object feeds SocialEventListener, which feeds WrappedRequestFactory. Only that
    // outer factory is bound, as ChatServiceProvider.
    DependencyBindings dependencyBindings = new DependencyBindings();
    SocialEventListener socialEventListener = new SocialEventListener(dependencyBindings);
    this.GetContainer().Bind<ChatServiceProvider>().AsInstance<WrappedRequestFactory>(new WrappedRequestFactory(socialEventListener));
    this.GetContainer().Bind<ServiceContext>().AsSingle<ServiceRelationsFactory>();
    // Same pattern: GameBindings feeds ChatEventObserver, which feeds the CimStrategyProvider
    // bound as ChatEventBus.
    GameBindings gameBindings = new GameBindings();
    ChatEventObserver chatEventObserver = new ChatEventObserver(gameBindings);
    this.GetContainer().Bind<ChatEventBus>().AsInstance<CimStrategyProvider>(new CimStrategyProvider(chatEventObserver));
    this.GetContainer().Bind<ChatPreferences>().AsSingle<GameServiceRequestFactory>();
    this.GetContainer().Bind<ComponentBase>().AsSingle<ModeChangeNotifier>();
    this.GetContainer().Bind<PingOverlayComponent>().AsSingle<LocalPlayerBattleRecord>();
    this.GetContainer().Bind<BattleStatsSource>().AsSingle<BattleStatsModeState>();
    this.GetContainer().Bind<IBlkObserver>().AsSingle<CharacterInputBroadcaster>();
    // WebServicesEventBindings feeds an observer, which feeds the MatchRulesFactory bound as
    // ClanMessageSource. The inner objects are reachable only through that factory.
    WebServicesEventBindings webServicesSource = new WebServicesEventBindings();
    WebServicesEventObserver webServicesEventObserver = new WebServicesEventObserver(webServicesSource);
    this.GetContainer().Bind<ClanMessageSource>().AsInstance<MatchRulesFactory>(new MatchRulesFactory(webServicesEventObserver));
    this.GetContainer().Bind<RequestFactoryHost>().AsSingle<BattleRequestFactory>();
    // Each observable from here on is kept in a field and bound as an instance. Container
    // consumers and the observers RegisterEngines creates over the field then share the same
    // object.
    this.chatObservable = new ChatObservable();
    this.GetContainer().Bind<ChatObservable>().AsInstance<ChatObservable>(this.chatObservable);
    this.sharedIntObservable = new IntObservable2();
    this.GetContainer().Bind<IntObservable2>().AsInstance<IntObservable2>(this.sharedIntObservable);
    this.matchStateObservable = new MatchStateObservable();
    this.GetContainer().Bind<ObservableAdapter2>().AsInstance<ObservableAdapter2>(new ObservableAdapter2(this.matchStateObservable));
    this.clanSeasonObservable = new ClanSeasonObservable();
    this.GetContainer().Bind<ClanSeasonObservable>().AsInstance<ClanSeasonObservable>(this.clanSeasonObservable);
    this.stunnedObservable = new StunnedObservable();
    this.GetContainer().Bind<StunnedObservable>().AsInstance<StunnedObservable>(this.stunnedObservable);
    // The observable and an observer over it are both bound. RegisterEngines builds a second
    // MachineStunnedObserver over the same observable for StunnedMachineListener.
    this.machineStunnedObservable = new MachineStunnedObservable();
    this.GetContainer().Bind<MachineStunnedObservable>().AsInstance<MachineStunnedObservable>(this.machineStunnedObservable);
    this.GetContainer().Bind<MachineStunnedObserver>().AsInstance<MachineStunnedObserver>(new MachineStunnedObserver(this.machineStunnedObservable));
    this.stateObservable = new StateObservable();
    this.GetContainer().Bind<StateObservable>().AsInstance<StateObservable>(this.stateObservable);
    this.remoteLocatorObservable = new RemoteLocatorObservable();
    this.GetContainer().Bind<RemoteLocatorObservable>().AsInstance<RemoteLocatorObservable>(this.remoteLocatorObservable);
    this.hitObservable = new HitObservable();
    this.GetContainer().Bind<HitObservable>().AsInstance<HitObservable>(this.hitObservable);
    this.commandDispatcher = new CommandDispatcher();
    this.GetContainer().Bind<CommandDispatcher>().AsInstance<CommandDispatcher>(this.commandDispatcher);
    // Kept local: the observable and the DataObserver wrapping it are reachable only through their
    // two bindings.
    BattleStateObservable battleStateObservable = new BattleStateObservable();
    this.GetContainer().Bind<BattleStateObservable>().AsInstance<BattleStateObservable>(battleStateObservable);
    this.GetContainer().Bind<DataObserver>().AsInstance<DataObserver>(new DataObserver(battleStateObservable));
    // PlayerCubesBuffedObserver2 wraps the bound PlayerCubesBuffedObserver, so both bindings refer
    // to the same inner object.
    PlayerCubesBuffedObserver cubesBuffedObserver = new PlayerCubesBuffedObserver();
    this.GetContainer().Bind<PlayerCubesBuffedObserver>().AsInstance<PlayerCubesBuffedObserver>(cubesBuffedObserver);
    this.GetContainer().Bind<PlayerCubesBuffedObserver2>().AsInstance<PlayerCubesBuffedObserver2>(new PlayerCubesBuffedObserver2(cubesBuffedObserver));
    // One Svelto.ECS root, built with the Unity node submission scheduler, is bound under both
    // IEnginesRoot and IEntityFactory and kept in the field. Engines added through the field and
    // entities built through the factory binding then go to the same root.
    Svelto.ECS.EnginesRoot instance = new Svelto.ECS.EnginesRoot((Svelto.ECS.NodeSchedulers.NodeSubmissionScheduler) new Svelto.ECS.NodeSchedulers.UnitySumbmissionNodeScheduler());
    this.GetContainer().Bind<Svelto.ECS.IEnginesRoot>().AsInstance<Svelto.ECS.EnginesRoot>(instance);
    this.GetContainer().Bind<Svelto.ECS.IEntityFactory>().AsInstance<Svelto.ECS.EnginesRoot>(instance);
    this.enginesRoot = instance;
    // BindSelf registrations up to the next explicit binding; later steps resolve several of these
    // with Build, such as the tickables in RegisterTickables and the eager builds in
    // BuildServices.
    this.GetContainer().BindSelf<BoxColliderPool>();
    this.GetContainer().BindSelf<SphereColliderPool>();
    this.GetContainer().BindSelf<ApplicationContextProvider>();
    this.GetContainer().BindSelf<WaitTimeHudController>();
    this.GetContainer().BindSelf<CubeTypeRegistry2>();
    this.GetContainer().BindSelf<PlayerSpawner>();
    this.GetContainer().BindSelf<WeaponTargetSelector>();
    this.GetContainer().BindSelf<ShotResolver>();
    this.GetContainer().BindSelf<PowerFlowSolver>();
    this.GetContainer().BindSelf<HitRegistrar>();
    this.GetContainer().BindSelf<TargetDamageTracker>();
    this.GetContainer().BindSelf<EntityGroupWriter>();
    this.GetContainer().BindSelf<TargetEventHub>();
    this.GetContainer().BindSelf<ShotLateTicker>();
    this.GetContainer().BindSelf<ParticleEffectsManager>();
    this.GetContainer().BindSelf<CubeTypeCounter>();
    this.GetContainer().BindSelf<WeaponTargetTable>();
    this.GetContainer().BindSelf<hm>();
    this.GetContainer().BindSelf<ModifierScheduler>();
    this.GetContainer().BindSelf<PremiumTimer>();
    this.GetContainer().BindSelf<MachineFactory>();
    this.GetContainer().BindSelf<WorldSwitchController>();
    this.GetContainer().BindSelf<EnabledState>();
    // ScreenNavigator2 and GuiScreenService are both mapped to GuiScreenManager.
    // SetupLegacyEngines and the NetworkTicker resolve the ScreenNavigator2 side.
    this.GetContainer().Bind<ScreenNavigator2>().AsSingle<GuiScreenManager>();
    this.GetContainer().Bind<GuiScreenService>().AsSingle<GuiScreenManager>();
    this.GetContainer().BindSelf<CrosshairContext>();
    this.GetContainer().BindSelf<DevMessageController>();
    this.GetContainer().BindSelf<KillBonusHandler>();
    this.GetContainer().BindSelf<WeaponEventBridge>();
    this.GetContainer().BindSelf<ScreenVisibilityService>();
    this.GetContainer().BindSelf<GameObjectPool>();
    this.GetContainer().BindSelf<VisibilitySettingsHolder>();
    this.GetContainer().BindSelf<HudVisibilityService>();
    this.GetContainer().BindSelf<AudioVolumeSettings>();
    this.GetContainer().BindSelf<AudioSettings>();
    this.GetContainer().BindSelf<LegacyAccountCheck>();
    this.GetContainer().BindSelf<CubeObjectProvider>();
    this.GetContainer().BindSelf<TrieTextFilter>();
    this.GetContainer().BindSelf<PlayerEventHub>();
    this.GetContainer().BindSelf<IntEventSource>();
    this.GetContainer().BindSelf<DamageObserver>();
    this.GetContainer().BindSelf<PlayerHealthBarPresenter>();
    this.GetContainer().BindSelf<SwayController>();
    this.GetContainer().BindSelf<EntityBuildStrategy>();
    this.GetContainer().BindSelf<AIBotEntityBuilderBase>();
    this.GetContainer().BindSelf<ProjectileSpawner>();
    this.GetContainer().BindSelf<MachineLoader>();
    this.GetContainer().BindSelf<chd>();
    this.GetContainer().BindSelf<WeaponShooter>();
    this.GetContainer().BindSelf<ShotEffectSpawner>();
    this.GetContainer().BindSelf<HealthTracker>();
    this.GetContainer().BindSelf<CombatMusicController>();
    this.GetContainer().BindSelf<WeatherController>();
    this.GetContainer().BindSelf<ConfigProvider>();
    this.GetContainer().BindSelf<DataProvider>();
    this.GetContainer().BindSelf<CommandService>();
    this.GetContainer().BindSelf<ComponentFactory>();
    this.GetContainer().BindSelf<InGameState>();
    this.GetContainer().BindSelf<RatingTracker>();
    this.GetContainer().BindSelf<IDamageIndicatorEvents>();
    this.GetContainer().BindSelf<PlayerTargetingInitializer>();
    this.GetContainer().BindSelf<SoundEventQueue>();
    this.GetContainer().BindSelf<ChunkDamageTicker>();
    this.GetContainer().BindSelf<MapBoundsProvider>();
    this.GetContainer().BindSelf<QuitNotifier>();
    this.GetContainer().BindSelf<RemoteMachineRegistry>();
    this.GetContainer().BindSelf<CameraController>();
    this.GetContainer().BindSelf<GameObjectBroadcaster>();
    this.GetContainer().BindSelf<RigidbodyFreezeEngine>();
    this.GetContainer().BindSelf<SpawnEffectEngine>();
    this.GetContainer().BindSelf<GameStateHolder>();
    this.GetContainer().BindSelf<FrameRateSettings>();
    this.GetContainer().BindSelf<TargetMarkerSystem>();
    this.GetContainer().BindSelf<CameraAlignmentTracker>();
    this.GetContainer().BindSelf<LoadingScreenController>();
    this.GetContainer().Bind<Taunts.ITauntMaskHelper>().AsSingle<Taunts.TauntMaskHelper>();
    this.sharedBoolObservable = new BoolObservable2();
    // aud is bound with the shared bool observable. SetupLegacyEngines builds this bound instance
    // and registers it with the ticker and both engines roots.
    this.GetContainer().Bind<aud>().AsInstance<aud>(new aud(this.sharedBoolObservable));
    this.itemCategoryObservable = new ItemCategoryObservable();
    this.GetContainer().Bind<ItemCategoryObservable>().AsInstance<ItemCategoryObservable>(this.itemCategoryObservable);
    this.GetContainer().BindSelf<WeaponZoomEngine>();
    this.GetContainer().BindSelf<WeaponFadeController>();
    this.GetContainer().BindSelf<ShieldPool>();
    this.GetContainer().BindSelf<ItemCategoryNotifier>();
    // The observable and an observer over it are both bound. RegisterEngines resolves the same
    // observable and builds its own IntObserver4 over it.
    IntegerObservable integerObservable = new IntegerObservable();
    this.GetContainer().Bind<IntegerObservable>().AsInstance<IntegerObservable>(integerObservable);
    this.GetContainer().Bind<IntObserver4>().AsInstance<IntObserver4>(new IntObserver4(integerObservable));
    // As above: RegisterEngines resolves this observable and creates a separate
    // ObservableIntObserver for TargetVisibilityEngine.
    IntObservable3 intObservable3 = new IntObservable3();
    this.GetContainer().Bind<IntObservable3>().AsInstance<IntObservable3>(intObservable3);
    this.GetContainer().Bind<ObservableIntObserver>().AsInstance<ObservableIntObserver>(new ObservableIntObserver(intObservable3));
    // Wraps the stunned observable created earlier in this method, which must therefore be
    // assigned before this line.
    this.GetContainer().Bind<StunnedMachineObserver>().AsInstance<StunnedMachineObserver>(new StunnedMachineObserver(this.stunnedObservable));
    this.GetContainer().BindSelf<CubeDestroyedAudioHandler>();
    this.GetContainer().BindSelf<TeamColorizer>();
    this.GetContainer().BindSelf<GameTimeSource>();
    this.GetContainer().BindSelf<dnl>();
    // MonoBehaviourPool is supplied by a NamedProvider rather than constructed by the container
    // directly.
    this.GetContainer().Bind<MonoBehaviourPool>().ToProvider<MonoBehaviourPool>((IProvider<MonoBehaviourPool>) new NamedProvider<MonoBehaviourPool>());
    this.GetContainer().BindSelf<nz>();
    this.GetContainer().BindSelf<ParticleSystemUpdatePool>();
    this.GetContainer().BindSelf<DamageIndicatorArrowPool>();
    this.GetContainer().BindSelf<ProjectileSpawner2>();
    this.GetContainer().BindSelf<ShieldEntityFactory>();
    this.GetContainer().BindSelf<EmpTargetingLocatorFactory>();
    this.GetContainer().BindSelf<EmpLocatorPool>();
    this.GetContainer().BindSelf<EmpMainBeamFactory>();
    this.GetContainer().BindSelf<Simulation.EmpMainBeamPool>();
    this.GetContainer().BindSelf<CrackDecalPool2>();
    this.GetContainer().BindSelf<CrackDecalPool>();
    this.GetContainer().BindSelf<ItemEntityBuilder>();
    this.GetContainer().BindSelf<GameDataLoader>();
    this.GetContainer().BindSelf<CommandRouter>();
    this.GetContainer().BindSelf<ChatChannelCollection>();
    this.GetContainer().BindSelf<ChatService>();
    this.GetContainer().BindSelf<AudioEventPoster>();
    this.GetContainer().BindSelf<GameDataLoader>();
    this.GetContainer().Bind<FriendsPresenterBase>().AsSingle<MessageHandler>();
    this.GetContainer().BindSelf<ChatInputBinder>();
    this.GetContainer().BindSelf<InventoryEvents>();
    this.GetContainer().BindSelf<WeaponOrderHud>();
    this.GetContainer().BindSelf<ItemSpriteCatalog>();
    this.GetContainer().BindSelf<WeaponSwitchSoundEngine>();
    this.GetContainer().BindSelf<EventDispatcher2>();
    this.GetContainer().BindSelf<UserStatsProvider>();
    this.GetContainer().BindSelf<ElapsedTimer>();
    this.GetContainer().BindSelf<VoidEvent>();
    this.GetContainer().BindSelf<AvatarCatalogService>();
    // The BindSelf must come first because the next line resolves BrawlStateObservable with Build
    // during binding. That build also needs whatever it depends on to be bound by this point.
    this.GetContainer().BindSelf<BrawlStateObservable>();
    // AvatarObserverHub is constructed immediately around the built BrawlStateObservable and bound
    // as a ready instance.
    this.GetContainer().Bind<AvatarObserverHub>().AsInstance<AvatarObserverHub>(new AvatarObserverHub(this.GetContainer().Build<BrawlStateObservable>()));
    this.GetContainer().BindSelf<ImageLoader>();
    this.GetContainer().BindSelf<StartupLogger>();
    this.GetContainer().BindSelf<MatchResultReporter>();
    this.GetContainer().BindSelf<PartRegistryService>();
    this.GetContainer().BindSelf<LocalAvatarPresenter>();
    this.GetContainer().BindSelf<TextureAtlas>();
    // Interface-to-implementation bindings continue from here to the end of the method.
    this.GetContainer().Bind<IStateSink>().AsSingle<ScreenLayerBroadcaster>();
    this.GetContainer().Bind<ScoreTrackerBase>().AsSingle<SceneBuildStarter>();
    this.GetContainer().Bind<Achievements.IAchievementManager>().AsSingle<Simulation.Achievements.SteamAchievementManager>();
    this.GetContainer().BindSelf<MatchPrefsStore>();
  }

  /// <summary>
  /// Runs after BindGameServices and before BindAdditionalServices, and only registers types under
  /// themselves; nothing is built here.
  /// </summary>
  private void BindRegistries()
  {
    this.GetContainer().BindSelf<SelectionTracker>();
    this.GetContainer().BindSelf<IntCounterMap>();
    this.GetContainer().BindSelf<StringTable2>();
    this.GetContainer().BindSelf<TargetLockTracker>();
    this.GetContainer().BindSelf<TargetRegistryService>();
    this.GetContainer().BindSelf<TargetIdIndex>();
    this.GetContainer().BindSelf<AiTeamService>();
    this.GetContainer().BindSelf<RigidbodyRegistry>();
    this.GetContainer().BindSelf<TargetRegistry>();
    this.GetContainer().BindSelf<WeaponRaycastRegistry>();
    this.GetContainer().BindSelf<WeaponTargetMap>();
    this.GetContainer().BindSelf<PoolRegistry>();
    this.GetContainer().BindSelf<EntityMap>();
    this.GetContainer().BindSelf<GameTimerPresenter>();
    this.GetContainer().BindSelf<LobbyCountdownTicker>();
    this.GetContainer().BindSelf<ConnectionIdRegistry>();
    this.GetContainer().BindSelf<WeaponHitReceiver>();
  }

  /// <summary>
  /// Every tickable is resolved from the now complete container, so each receives its injected
  /// dependencies before the ticker holds it.
  /// </summary>
  private void RegisterTickables()
  {
    // NetworkTicker is the only entry constructed directly; it takes the ScreenNavigator2 resolved
    // from the container, which maps to GuiScreenManager.
    this.ticker.Add((ITickable) new NetworkTicker(this.GetContainer().Build<ScreenNavigator2>()));
    this.ticker.Add(this.GetContainer().Build<PremiumTimer>());
    this.ticker.Add(this.GetContainer().Build<SwayController>());
    this.ticker.Add(this.GetContainer().Build<ModifierScheduler>());
    this.ticker.Add(this.GetContainer().Build<ShotLateTicker>());
    this.ticker.Add(this.GetContainer().Build<ChunkDamageTicker>());
    this.ticker.Add(this.GetContainer().Build<CameraAlignmentTracker>());
    this.ticker.Add(this.GetContainer().Build<GameTimeSource>());
    // These three are fetched into locals and cast to ITickable before being added, unlike the
    // entries above.
    EntityBuildStrategy entityBuildStrategy = this.GetContainer().Build<EntityBuildStrategy>();
    this.ticker.Add((ITickable) entityBuildStrategy);
    AIBotEntityBuilderBase botEntityBuilder = this.GetContainer().Build<AIBotEntityBuilderBase>();
    this.ticker.Add((ITickable) botEntityBuilder);
    TargetMarkerSystem targetMarkerSystem = this.GetContainer().Build<TargetMarkerSystem>();
    this.ticker.Add((ITickable) targetMarkerSystem);
    this.ticker.Add(this.GetContainer().Build<SoundEventQueue>());
    // The subclass's tickables follow the base ones.
    this.RegisterTickedEngines();
  }

  /// <summary>
  /// Creates a set of local observables and observer wrappers, then for each engine injects a new
  /// instance, adds it to the ECS root and, where needed, to the ticker and the notifier's
  /// initialization or destruction lists. A local passed to several engines is the channel between
  /// them: energyChannel, for example, reaches ChargeEngine through ZoomObserver and is given
  /// directly to the collision, sync, rocket, view and shot engines.
  /// </summary>
  private void RegisterEngines()
  {
    // The container's EventDispatcher2 instance, later wrapped in MotionDataObserver for
    // RocketLaunchEngine and passed directly to WeaponLockEngine.
    EventDispatcher2 eventDispatcher = this.GetContainer().Build<EventDispatcher2>();
    ItemObservable itemObservable = new ItemObservable();
    ItemDescriptorObservable itemDescriptorObservable = new ItemDescriptorObservable();
    IntObserver2 intObserver2 = new IntObserver2(this.sharedIntObservable);
    InnerChannelObserver innerChannelObserver = new InnerChannelObserver(this.hitObservable);
    NetworkPlayerBlinkedObserver blinkedObserver = new NetworkPlayerBlinkedObserver(this.commandDispatcher);
    IntObservable intObservable = new IntObservable();
    IntObservable4 intObservable4 = new IntObservable4();
    ObserverHub2 observerHub = new ObserverHub2();
    IntObservable6 intObservable6 = new IntObservable6();
    SpeedTierObservable speedTierObservable = new SpeedTierObservable();
    ItemUsageDispatcher itemUsageDispatcher = new ItemUsageDispatcher();
    // ItemEnableEngine receives the two item observables, while elm, WeaponLockEngine, me and
    // BattleChaingunItemController receive these observers over them.
    ItemDescriptorObserver3 itemDescriptorObserver3 = new ItemDescriptorObserver3(itemObservable);
    ItemDescriptorObserver itemDescriptorObserver = new ItemDescriptorObserver(itemDescriptorObservable);
    // Built from the container, so this is the instance bound in BindServices; the IntObserver4
    // below is a separate observer over it, shared by axf, WeaponLockEngine and
    // TargetVisibilityEngine.
    IntegerObservable integerObservable = this.GetContainer().Build<IntegerObservable>();
    IntObserver4 intObserver4 = new IntObserver4(integerObservable);
    IntObservable3 intObservable3 = this.GetContainer().Build<IntObservable3>();
    ObservableIntObserver observableIntObserver = new ObservableIntObserver(intObservable3);
    EnergyChannel energyChannel = new EnergyChannel();
    ZoomObserver zoomObserver = new ZoomObserver(energyChannel);
    // One EventObserver over the clan season observable is shared by the projectile, hit and
    // weapon effects engines and by dnj, pb and azj.
    EventObserver eventObserver = new EventObserver(this.clanSeasonObservable);
    EmptyAmmoDispatcher emptyAmmoDispatcher = new EmptyAmmoDispatcher();
    BoolObservable boolObservable = new BoolObservable();
    // Inject fills the new engine's dependencies and returns the same instance, which is then cast
    // to the ECS engine interface.
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<BoneTextureEngine>(new BoneTextureEngine()));
    // elm is registered three ways: as a destruction listener, as an ECS engine, and as a
    // component of the legacy root. The last requires SetupLegacyEngines to have run already.
    elm dependenciesEngine = this.GetContainer().Inject<elm>(new elm(itemDescriptorObserver3, itemDescriptorObserver, this.itemCategoryObservable));
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) dependenciesEngine);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) dependenciesEngine);
    this.GetEnginesRoot().AddComponent(dependenciesEngine);
    kp kp = this.GetContainer().Inject<kp>(new kp());
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) kp);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) kp);
    WeaponOrderEngine weaponOrderEngine = this.GetContainer().Inject<WeaponOrderEngine>(new WeaponOrderEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponOrderEngine);
    ItemEnableEngine itemEnableEngine = this.GetContainer().Inject<ItemEnableEngine>(new ItemEnableEngine(itemObservable, itemDescriptorObservable));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) itemEnableEngine);
    axd axd = this.GetContainer().Inject<axd>(new axd(intObserver2));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) axd);
    ModuleActivationHandler moduleActivationHandler = this.GetContainer().Inject<ModuleActivationHandler>(new ModuleActivationHandler());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) moduleActivationHandler);
    // The listener gets its own MachineStunnedObserver over the shared observable and is
    // registered only with the legacy root, not as an ECS engine.
    this.GetEnginesRoot().AddComponent(new StunnedMachineListener(new MachineStunnedObserver(this.machineStunnedObservable)));
    RemoteLocatorObserver remoteLocatorObserver = new RemoteLocatorObserver(this.remoteLocatorObservable);
    // EmpLocatorEngine is registered as an ECS engine and for both framework initialization and
    // destruction, so it is notified at both ends of the context's life.
    EmpLocatorEngine nn = this.GetContainer().Inject<EmpLocatorEngine>(new EmpLocatorEngine(remoteLocatorObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) nn);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) nn);
    this.contextNotifier.AddFrameworkInitializationListener((IWaitForFrameworkInitialization) nn);
    // Engines that also need per-frame updates are added to the ticker after being added to the
    // ECS root, as here.
    EmpStunEngine2 empStunEngine = this.GetContainer().Inject<EmpStunEngine2>(new EmpStunEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) empStunEngine);
    this.ticker.Add((ITickable) empStunEngine);
    EmpStunGlowEngine empStunGlowEngine = this.GetContainer().Inject<EmpStunGlowEngine>(new EmpStunGlowEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) empStunGlowEngine);
    MachineStunEngine machineStunEngine = this.GetContainer().Inject<MachineStunEngine>(new MachineStunEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) machineStunEngine);
    this.ticker.Add((ITickable) machineStunEngine);
    WeaponStatsEngine4 weaponStatsEngine4 = this.GetContainer().Inject<WeaponStatsEngine4>(new WeaponStatsEngine4());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponStatsEngine4);
    StunnedMachineObserver stunnedMachineObserver = new StunnedMachineObserver(this.stunnedObservable);
    EmpStunEffectsEngine empStunEffectsEngine = this.GetContainer().Inject<EmpStunEffectsEngine>(new EmpStunEffectsEngine(stunnedMachineObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) empStunEffectsEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) empStunEffectsEngine);
    ChargeEngine chargeEngine = this.GetContainer().Inject<ChargeEngine>(new ChargeEngine(zoomObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) chargeEngine);
    this.ticker.Add((ITickable) chargeEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) chargeEngine);
    // MachineInputEngine shares intObservable with the FireObserver inside WeaponCooldownEngine,
    // and observerHub with the ObservableWatcher inside TauntEngine. The BoolObserver ties it to
    // the bool observable aud was bound with.
    MachineInputEngine machineInputEngine = this.GetContainer().Inject<MachineInputEngine>(new MachineInputEngine(intObservable, new BoolObserver(this.sharedBoolObservable), observerHub));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) machineInputEngine);
    this.ticker.Add((ITickable) machineInputEngine);
    IntObserver5 intObserver5 = new IntObserver5(this.GetContainer().Build<DamageObserver>());
    // boolObservable is written to RadarEngine and read by ScreenEdgeIndicatorEngine and
    // SpottingEngine through one FlagObserver.
    RadarEngine radarEngine = this.GetContainer().Inject<RadarEngine>(new RadarEngine(intObserver5, boolObservable));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) radarEngine);
    this.ticker.Add((ITickable) radarEngine);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<RadarActivationEngine>(new RadarActivationEngine()));
    TauntEngine ele = this.GetContainer().Inject<TauntEngine>(new TauntEngine(new ObservableWatcher(observerHub), new TransformSnapshotObserver(this.stateObservable)));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) ele);
    this.contextNotifier.AddFrameworkInitializationListener((IWaitForFrameworkInitialization) ele);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) ele);
    FlagObserver flagObserver = new FlagObserver(boolObservable);
    // This instance is constructed before Inject, so the same object is injected, added to the ECS
    // root and added to the ticker.
    ScreenEdgeIndicatorEngine screenEdgeIndicatorEngine = new ScreenEdgeIndicatorEngine(flagObserver);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<ScreenEdgeIndicatorEngine>(screenEdgeIndicatorEngine));
    this.ticker.Add((ITickable) screenEdgeIndicatorEngine);
    IntObserverBeta intObserverBeta = new IntObserverBeta(this.GetContainer().Build<IntEventSource>());
    SpottingEngine spottingEngine = this.GetContainer().Inject<SpottingEngine>(new SpottingEngine(intObserverBeta, this.matchStateObservable, flagObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) spottingEngine);
    this.ticker.Add((ITickable) spottingEngine);
    WeaponStatsEngine6 weaponStatsEngine6 = this.GetContainer().Inject<WeaponStatsEngine6>(new WeaponStatsEngine6());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponStatsEngine6);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<WeaponStatsEngine2>(new WeaponStatsEngine2()));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<WeaponSpinStatsEngine>(new WeaponSpinStatsEngine()));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<WeaponStatsEngine>(new WeaponStatsEngine()));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<csk>(new csk()));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<AeroflakDamageEngine>(new AeroflakDamageEngine()));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<WeaponStatsEngine3>(new WeaponStatsEngine3()));
    // intObservable6 is shared: WeaponTargetingEngine and BattleChaingunItemController read it
    // through separate IntObservers, and WeaponCooldownEngine receives the observable itself.
    WeaponTargetingEngine weaponTargetingEngine = this.GetContainer().Inject<WeaponTargetingEngine>(new WeaponTargetingEngine(new IntObserver(intObservable6), innerChannelObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponTargetingEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) weaponTargetingEngine);
    ShotFiringEngine2 shotFiringEngine2 = this.GetContainer().Inject<ShotFiringEngine2>(new ShotFiringEngine2(speedTierObservable));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shotFiringEngine2);
    this.ticker.Add((ITickable) shotFiringEngine2);
    ShotFiringEngine shotFiringEngine = this.GetContainer().Inject<ShotFiringEngine>(new ShotFiringEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shotFiringEngine);
    RailGraphicsEngine railGraphicsEngine = this.GetContainer().Inject<RailGraphicsEngine>(new RailGraphicsEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) railGraphicsEngine);
    this.ticker.Add((ITickable) railGraphicsEngine);
    TurretAimEngine turretAimEngine = this.GetContainer().Inject<TurretAimEngine>(new TurretAimEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) turretAimEngine);
    this.ticker.Add((ITickable) turretAimEngine);
    // The cooldown engine holds the publishing side of emptyAmmoDispatcher and
    // itemUsageDispatcher, which ShotFxEngine and BattleChaingunItemController observe. It also
    // observes intObservable and intObservable4.
    WeaponCooldownEngine weaponCooldownEngine = this.GetContainer().Inject<WeaponCooldownEngine>(new WeaponCooldownEngine(intObservable6, emptyAmmoDispatcher, new FireObserver(intObservable), new IntObserverAlpha(intObservable4), itemUsageDispatcher));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponCooldownEngine);
    // Cast to ITickableBase rather than ITickable, selecting that form of the ticker's Add;
    // several projectile, physics and shot engines below use the same cast.
    this.ticker.Add((ITickableBase) weaponCooldownEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) weaponCooldownEngine);
    SpinEngine spinEngine = this.GetContainer().Inject<SpinEngine>(new SpinEngine(innerChannelObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) spinEngine);
    SpinVortexEngine spinVortexEngine = this.GetContainer().Inject<SpinVortexEngine>(new SpinVortexEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) spinVortexEngine);
    this.ticker.Add((ITickable) spinVortexEngine);
    bml bml = this.GetContainer().Inject<bml>(new bml());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) bml);
    this.ticker.Add((ITickable) bml);
    dco dco = this.GetContainer().Inject<dco>(new dco());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) dco);
    WeaponSpreadController weaponSpreadController = this.GetContainer().Inject<WeaponSpreadController>(new WeaponSpreadController());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponSpreadController);
    this.ticker.Add((ITickable) weaponSpreadController);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) weaponSpreadController);
    ShotFxEngine shotFxEngine = this.GetContainer().Inject<ShotFxEngine>(new ShotFxEngine(new IntObserver3(emptyAmmoDispatcher), innerChannelObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shotFxEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) shotFxEngine);
    CollisionEngine collisionEngine = this.GetContainer().Inject<CollisionEngine>(new CollisionEngine(energyChannel));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) collisionEngine);
    PositionSyncEngine positionSyncEngine = this.GetContainer().Inject<PositionSyncEngine>(new PositionSyncEngine(energyChannel));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) positionSyncEngine);
    ShieldImpactEngine shieldImpactEngine = this.GetContainer().Inject<ShieldImpactEngine>(new ShieldImpactEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shieldImpactEngine);
    TransformSyncEngine transformSyncEngine = this.GetContainer().Inject<TransformSyncEngine>(new TransformSyncEngine(energyChannel));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) transformSyncEngine);
    RocketLaunchEngine rocketLaunchEngine = this.GetContainer().Inject<RocketLaunchEngine>(new RocketLaunchEngine(energyChannel, new MotionDataObserver(eventDispatcher)));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) rocketLaunchEngine);
    this.ticker.Add((ITickable) rocketLaunchEngine);
    ViewEngine viewEngine = this.GetContainer().Inject<ViewEngine>(new ViewEngine(energyChannel));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) viewEngine);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<ComponentDeactivationEngine>(new ComponentDeactivationEngine()));
    WeaponFireEffectsEngine weaponFireEffectsEngine = this.GetContainer().Inject<WeaponFireEffectsEngine>(new WeaponFireEffectsEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponFireEffectsEngine);
    WeaponFireEngine2 weaponFireEngine2 = this.GetContainer().Inject<WeaponFireEngine2>(new WeaponFireEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponFireEngine2);
    ProjectileTrailEngine projectileTrailEngine = this.GetContainer().Inject<ProjectileTrailEngine>(new ProjectileTrailEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) projectileTrailEngine);
    this.ticker.Add((ITickable) projectileTrailEngine);
    ProjectileVisualsEngine projectileVisualsEngine = this.GetContainer().Inject<ProjectileVisualsEngine>(new ProjectileVisualsEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) projectileVisualsEngine);
    this.ticker.Add((ITickableBase) projectileVisualsEngine);
    HitScanEngine hitScanEngine = this.GetContainer().Inject<HitScanEngine>(new HitScanEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) hitScanEngine);
    this.ticker.Add((ITickableBase) hitScanEngine);
    ProjectileTickEngine projectileTickEngine = this.GetContainer().Inject<ProjectileTickEngine>(new ProjectileTickEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) projectileTickEngine);
    this.ticker.Add((ITickableBase) projectileTickEngine);
    ProjectileEngine projectileEngine = this.GetContainer().Inject<ProjectileEngine>(new ProjectileEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) projectileEngine);
    this.ticker.Add((ITickableBase) projectileEngine);
    ParticleEffectEngine particleEffectEngine = this.GetContainer().Inject<ParticleEffectEngine>(new ParticleEffectEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) particleEffectEngine);
    this.ticker.Add((ITickableBase) particleEffectEngine);
    WeaponHitEngine2 weaponHitEngine2 = this.GetContainer().Inject<WeaponHitEngine2>(new WeaponHitEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponHitEngine2);
    BuffStackEngine buffStackEngine = this.GetContainer().Inject<BuffStackEngine>(new BuffStackEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) buffStackEngine);
    ProjectileEngine2 projectileEngine2 = this.GetContainer().Inject<ProjectileEngine2>(new ProjectileEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) projectileEngine2);
    this.ticker.Add((ITickableBase) projectileEngine2);
    BattleDamageDistributionEngine kr = this.GetContainer().Inject<BattleDamageDistributionEngine>(new BattleDamageDistributionEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) kr);
    chf chf = this.GetContainer().Inject<chf>(new chf());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) chf);
    WeaponFireEngine weaponFireEngine = this.GetContainer().Inject<WeaponFireEngine>(new WeaponFireEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponFireEngine);
    axk axk = this.GetContainer().Inject<axk>(new axk());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) axk);
    ProjectileEffectsEngine projectileEffectsEngine = this.GetContainer().Inject<ProjectileEffectsEngine>(new ProjectileEffectsEngine(eventObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) projectileEffectsEngine);
    HitEffectsEngine hitEffectsEngine = this.GetContainer().Inject<HitEffectsEngine>(new HitEffectsEngine(eventObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) hitEffectsEngine);
    WeaponHitEffectsEngine weaponHitEffectsEngine = this.GetContainer().Inject<WeaponHitEffectsEngine>(new WeaponHitEffectsEngine(eventObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponHitEffectsEngine);
    WeaponEffectsEngine weaponEffectsEngine = this.GetContainer().Inject<WeaponEffectsEngine>(new WeaponEffectsEngine(eventObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponEffectsEngine);
    // Built from the container instead of injected into a new instance, so the ECS root gets the
    // WeaponZoomEngine bound in BindServices.
    WeaponZoomEngine weaponZoomEngine = this.GetContainer().Build<WeaponZoomEngine>();
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponZoomEngine);
    CrosshairAccuracyEngine crosshairAccuracyEngine = this.GetContainer().Inject<CrosshairAccuracyEngine>(new CrosshairAccuracyEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) crosshairAccuracyEngine);
    this.ticker.Add((ITickable) crosshairAccuracyEngine);
    ItemTiltEngine itemTiltEngine = this.GetContainer().Inject<ItemTiltEngine>(new ItemTiltEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) itemTiltEngine);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<dnj>(new dnj(eventObserver)));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<pb>(new pb(eventObserver)));
    axf axf = this.GetContainer().Inject<axf>(new axf(blinkedObserver, intObserver4));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) axf);
    this.ticker.Add((ITickable) axf);
    TrailFadeEngine trailFadeEngine = this.GetContainer().Inject<TrailFadeEngine>(new TrailFadeEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) trailFadeEngine);
    this.ticker.Add((ITickable) trailFadeEngine);
    WeaponHitEngine weaponHitEngine = this.GetContainer().Inject<WeaponHitEngine>(new WeaponHitEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponHitEngine);
    WeaponLockEngine weaponLockEngine = this.GetContainer().Inject<WeaponLockEngine>(new WeaponLockEngine(eventDispatcher, itemDescriptorObserver3, itemDescriptorObserver, intObserver4, zoomObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponLockEngine);
    this.ticker.Add((ITickable) weaponLockEngine);
    // ShotEngine publishes on intObservable4, which WeaponCooldownEngine observes through
    // IntObserverAlpha, and it shares energyChannel and the hit observer with the engines above.
    ShotEngine shotEngine = this.GetContainer().Inject<ShotEngine>(new ShotEngine(energyChannel, intObservable4, innerChannelObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shotEngine);
    this.ticker.Add((ITickableBase) shotEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) shotEngine);
    TargetDetectionEngine targetDetectionEngine = this.GetContainer().Inject<TargetDetectionEngine>(new TargetDetectionEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) targetDetectionEngine);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) this.GetContainer().Inject<azj>(new azj(eventObserver)));
    NanoTargetingEngine nanoTargetingEngine = this.GetContainer().Inject<NanoTargetingEngine>(new NanoTargetingEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) nanoTargetingEngine);
    this.ticker.Add((ITickable) nanoTargetingEngine);
    HeatEngine heatEngine = this.GetContainer().Inject<HeatEngine>(new HeatEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) heatEngine);
    this.ticker.Add((ITickable) heatEngine);
    GroundCheckEngine groundCheckEngine = this.GetContainer().Inject<GroundCheckEngine>(new GroundCheckEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) groundCheckEngine);
    this.ticker.Add((ITickable) groundCheckEngine);
    ItemDispatchEngine itemDispatchEngine = this.GetContainer().Inject<ItemDispatchEngine>(new ItemDispatchEngine(new ItemCategoryObserver(this.itemCategoryObservable)));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) itemDispatchEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) itemDispatchEngine);
    CloakModuleEngine cloakModuleEngine = this.GetContainer().Inject<CloakModuleEngine>(new CloakModuleEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) cloakModuleEngine);
    ActivateReadyEffectEngine activateReadyEffectEngine = this.GetContainer().Inject<ActivateReadyEffectEngine>(new ActivateReadyEffectEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) activateReadyEffectEngine);
    ShieldPlacementEngine shieldPlacementEngine = this.GetContainer().Inject<ShieldPlacementEngine>(new ShieldPlacementEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shieldPlacementEngine);
    // ShieldPlacementEngine is registered for framework initialization only, with no destruction
    // registration.
    this.contextNotifier.AddFrameworkInitializationListener((IWaitForFrameworkInitialization) shieldPlacementEngine);
    ShieldEngine2 shieldEngine2 = this.GetContainer().Inject<ShieldEngine2>(new ShieldEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shieldEngine2);
    this.ticker.Add((ITickable) shieldEngine2);
    FadeEngine fadeEngine = this.GetContainer().Inject<FadeEngine>(new FadeEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) fadeEngine);
    this.ticker.Add((ITickable) fadeEngine);
    FabricSoundEngine fabricSoundEngine = this.GetContainer().Inject<FabricSoundEngine>(new FabricSoundEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) fabricSoundEngine);
    ShieldModuleEngine shieldModuleEngine = this.GetContainer().Inject<ShieldModuleEngine>(new ShieldModuleEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shieldModuleEngine);
    me me = this.GetContainer().Inject<me>(new me(itemDescriptorObserver3, itemDescriptorObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) me);
    this.ticker.Add((ITickable) me);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) me);
    TargetVisibilityEngine targetVisibilityEngine = this.GetContainer().Inject<TargetVisibilityEngine>(new TargetVisibilityEngine(intObserver4, observableIntObserver, zoomObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) targetVisibilityEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) targetVisibilityEngine);
    WeaponStatsEngine5 weaponStatsEngine5 = this.GetContainer().Inject<WeaponStatsEngine5>(new WeaponStatsEngine5());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponStatsEngine5);
    CloakStatsEngine cloakStatsEngine = this.GetContainer().Inject<CloakStatsEngine>(new CloakStatsEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) cloakStatsEngine);
    TeleportEngine2 teleportEngine2 = this.GetContainer().Inject<TeleportEngine2>(new TeleportEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) teleportEngine2);
    this.contextNotifier.AddFrameworkInitializationListener((IWaitForFrameworkInitialization) teleportEngine2);
    TeleportEngine teleportEngine = this.GetContainer().Inject<TeleportEngine>(new TeleportEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) teleportEngine);
    this.ticker.Add((ITickable) teleportEngine);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) teleportEngine);
    TeleportEffectEngine teleportEffectEngine = this.GetContainer().Inject<TeleportEffectEngine>(new TeleportEffectEngine(blinkedObserver));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) teleportEffectEngine);
    TeleportCameraEffectEngine teleportCameraEffectEngine = this.GetContainer().Inject<TeleportCameraEffectEngine>(new TeleportCameraEffectEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) teleportCameraEffectEngine);
    this.ticker.Add((ITickable) teleportCameraEffectEngine);
    WeaponCameraNodeEngine weaponCameraNodeEngine = this.GetContainer().Inject<WeaponCameraNodeEngine>(new WeaponCameraNodeEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) weaponCameraNodeEngine);
    // The chaingun controller combines the intObservable6 observer, both item descriptor observers
    // and an observer over the item usage dispatcher. It is registered with the ECS root, the
    // destruction list and the ticker.
    BattleChaingunItemController dge = this.GetContainer().Inject<BattleChaingunItemController>(new BattleChaingunItemController(new IntObserver(intObservable6), itemDescriptorObserver3, itemDescriptorObserver, new ItemDescriptorObserver2(itemUsageDispatcher)));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) dge);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) dge);
    this.ticker.Add((ITickable) dge);
    CarrySpeedEngine carrySpeedEngine = this.GetContainer().Inject<CarrySpeedEngine>(new CarrySpeedEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) carrySpeedEngine);
    VehicleSpeedEngine vehicleSpeedEngine = this.GetContainer().Inject<VehicleSpeedEngine>(new VehicleSpeedEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) vehicleSpeedEngine);
    CubeFaceCountEngine cubeFaceCountEngine = this.GetContainer().Inject<CubeFaceCountEngine>(new CubeFaceCountEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) cubeFaceCountEngine);
    this.ticker.Add((ITickable) cubeFaceCountEngine);
    CubeMovementEngine cubeMovementEngine = this.GetContainer().Inject<CubeMovementEngine>(new CubeMovementEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) cubeMovementEngine);
    this.ticker.Add((ITickable) cubeMovementEngine);
    FabricSoundEngine2 fabricSoundEngine2 = this.GetContainer().Inject<FabricSoundEngine2>(new FabricSoundEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) fabricSoundEngine2);
    this.ticker.Add((ITickable) fabricSoundEngine2);
    SpinSoundEngine spinSoundEngine = this.GetContainer().Inject<SpinSoundEngine>(new SpinSoundEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) spinSoundEngine);
    this.ticker.Add((ITickable) spinSoundEngine);
    cpv cpv = this.GetContainer().Inject<cpv>(new cpv());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) cpv);
    this.ticker.Add((ITickable) cpv);
    HoverVehicleEngine hoverVehicleEngine = this.GetContainer().Inject<HoverVehicleEngine>(new HoverVehicleEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) hoverVehicleEngine);
    this.ticker.Add((ITickable) hoverVehicleEngine);
    VehicleInputEngine vehicleInputEngine = this.GetContainer().Inject<VehicleInputEngine>(new VehicleInputEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) vehicleInputEngine);
    this.ticker.Add((ITickable) vehicleInputEngine);
    RotorEngine rotorEngine = this.GetContainer().Inject<RotorEngine>(new RotorEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) rotorEngine);
    this.ticker.Add((ITickable) rotorEngine);
    lx lx = this.GetContainer().Inject<lx>(new lx());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) lx);
    this.ticker.Add((ITickable) lx);
    aja aja = this.GetContainer().Inject<aja>(new aja());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) aja);
    this.ticker.Add((ITickable) aja);
    CollisionModeEngine collisionModeEngine = this.GetContainer().Inject<CollisionModeEngine>(new CollisionModeEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) collisionModeEngine);
    this.ticker.Add((ITickableBase) collisionModeEngine);
    StabilizerEngine stabilizerEngine = this.GetContainer().Inject<StabilizerEngine>(new StabilizerEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) stabilizerEngine);
    this.ticker.Add((ITickableBase) stabilizerEngine);
    WheelPhysicsEngine wheelPhysicsEngine = this.GetContainer().Inject<WheelPhysicsEngine>(new WheelPhysicsEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) wheelPhysicsEngine);
    this.ticker.Add((ITickableBase) wheelPhysicsEngine);
    VehiclePhysicsEngine2 vehiclePhysicsEngine2 = this.GetContainer().Inject<VehiclePhysicsEngine2>(new VehiclePhysicsEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) vehiclePhysicsEngine2);
    this.ticker.Add((ITickableBase) vehiclePhysicsEngine2);
    ParentSwitchEngine parentSwitchEngine = this.GetContainer().Inject<ParentSwitchEngine>(new ParentSwitchEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) parentSwitchEngine);
    VehicleAudioEngine vehicleAudioEngine = this.GetContainer().Inject<VehicleAudioEngine>(new VehicleAudioEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) vehicleAudioEngine);
    this.ticker.Add((ITickable) vehicleAudioEngine);
    // Constructed and added without Inject, so this engine gets no container-injected
    // dependencies; the same holds for WheelColliderEngine below.
    TrackSimulationEngine trackSimulationEngine = new TrackSimulationEngine();
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) trackSimulationEngine);
    this.ticker.Add((ITickable) trackSimulationEngine);
    WheelAudioEngine2 wheelAudioEngine2 = this.GetContainer().Inject<WheelAudioEngine2>(new WheelAudioEngine2());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) wheelAudioEngine2);
    WheelEngine wheelEngine = this.GetContainer().Inject<WheelEngine>(new WheelEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) wheelEngine);
    WheelColliderEngine wheelColliderEngine = new WheelColliderEngine();
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) wheelColliderEngine);
    this.ticker.Add((ITickableBase) wheelColliderEngine);
    WheelAudioEngine wheelAudioEngine = this.GetContainer().Inject<WheelAudioEngine>(new WheelAudioEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) wheelAudioEngine);
    WheelSuspensionEngine wheelSuspensionEngine = this.GetContainer().Inject<WheelSuspensionEngine>(new WheelSuspensionEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) wheelSuspensionEngine);
    VehiclePhysicsEngine vehiclePhysicsEngine = this.GetContainer().Inject<VehiclePhysicsEngine>(new VehiclePhysicsEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) vehiclePhysicsEngine);
    // The aero and hover groups are inserted here, between the vehicle physics engines and
    // PlayerMovementEngine, so their position in the root's engine order is fixed at this point.
    this.RegisterAeroEngines();
    this.RegisterHoverEngines();
    PlayerMovementEngine playerMovementEngine = this.GetContainer().Inject<PlayerMovementEngine>(new PlayerMovementEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) playerMovementEngine);
    this.ticker.Add((ITickableBase) playerMovementEngine);
    SpeedMultiplierEngine speedMultiplierEngine = this.GetContainer().Inject<SpeedMultiplierEngine>(new SpeedMultiplierEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) speedMultiplierEngine);
    ShieldEngine shieldEngine = this.GetContainer().Inject<ShieldEngine>(new ShieldEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) shieldEngine);
    dmm dmm = this.GetContainer().Inject<dmm>(new dmm());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) dmm);
    // NanoHealingEngine observes the chat observable created in BindServices through its own
    // ObservableEventObserver.
    NanoHealingEngine nanoHealingEngine = this.GetContainer().Inject<NanoHealingEngine>(new NanoHealingEngine(new ObservableEventObserver(this.chatObservable)));
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) nanoHealingEngine);
    BlinkAndLookEngine blinkAndLookEngine = this.GetContainer().Inject<BlinkAndLookEngine>(new BlinkAndLookEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) blinkAndLookEngine);
    StalkSwayEngine stalkSwayEngine = this.GetContainer().Inject<StalkSwayEngine>(new StalkSwayEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) stalkSwayEngine);
    ParticleSoundEngine particleSoundEngine = this.GetContainer().Inject<ParticleSoundEngine>(new ParticleSoundEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) particleSoundEngine);
    // The subclass's engines are added after every base ECS engine.
    this.RegisterSecondaryEngines();
  }

  /// <summary>
  /// Adds three engines to the ECS root with no ticker or notifier registration; they depend on the
  /// enginesRoot field having been set in BindServices.
  /// </summary>
  private void RegisterHoverEngines()
  {
    HoverEffectsEngine hoverEffectsEngine = this.GetContainer().Inject<HoverEffectsEngine>(new HoverEffectsEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) hoverEffectsEngine);
    HoverBladeEngine hoverBladeEngine = this.GetContainer().Inject<HoverBladeEngine>(new HoverBladeEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) hoverBladeEngine);
    MachineAudioEngine machineAudioEngine = this.GetContainer().Inject<MachineAudioEngine>(new MachineAudioEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) machineAudioEngine);
  }

  /// <summary>
  /// Registers the aero group. Like the hover group, these engines are only added to the ECS root,
  /// with no ticker or notifier registration.
  /// </summary>
  private void RegisterAeroEngines()
  {
    AerofoilForceEngine aerofoilForceEngine = this.GetContainer().Inject<AerofoilForceEngine>(new AerofoilForceEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) aerofoilForceEngine);
    BattleAerofoilForceController dgf = this.GetContainer().Inject<BattleAerofoilForceController>(new BattleAerofoilForceController());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) dgf);
    ThrustVisualEngine thrustVisualEngine = this.GetContainer().Inject<ThrustVisualEngine>(new ThrustVisualEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) thrustVisualEngine);
    AerofoilEngine aerofoilEngine = this.GetContainer().Inject<AerofoilEngine>(new AerofoilEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) aerofoilEngine);
    AudioListenerEngine audioListenerEngine = this.GetContainer().Inject<AudioListenerEngine>(new AudioListenerEngine());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) audioListenerEngine);
    nf nf = this.GetContainer().Inject<nf>(new nf());
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) nf);
  }

  /// <summary>
  /// Creates the legacy root and fills it with input, UI and component engines. Resolved objects
  /// such as modeSwitcher and EnabledState come from bindings made in SetupContainer. This runs
  /// before RegisterEngines, whose AddComponent calls need the legacy root to exist.
  /// </summary>
  private void SetupLegacyEngines()
  {
    this.SetEnginesRoot(new Svelto.ES.Legacy.EnginesRoot());
    // The mode switcher resolves to CursorModeController and is passed into CharacterInputMapper
    // below.
    IModeSwitcher modeSwitcher = this.GetContainer().Build<IModeSwitcher>();
    this.screenNavigator = this.GetContainer().Build<ScreenNavigator2>();
    EditingInputReader editingInputReader = this.GetContainer().Inject<EditingInputReader>(new EditingInputReader());
    WorldSwitchInputComponent worldSwitchInput = this.GetContainer().Inject<WorldSwitchInputComponent>(new WorldSwitchInputComponent());
    CharacterInputMapper characterInputMapper = this.GetContainer().Inject<CharacterInputMapper>(new CharacterInputMapper(modeSwitcher));
    // InputEnginesHost gets EnabledState and a fixed four-element array of input components.
    // MouseInputHandler is created directly without injection, unlike the other three entries.
    InputEnginesHost inputEnginesHost = new InputEnginesHost(this.GetContainer().Build<EnabledState>(), new ComponentBase4[4]
    {
      characterInputMapper,
      worldSwitchInput,
      new MouseInputHandler(),
      editingInputReader
    });
    // The host is both a legacy engine and a tickable, so the same instance is updated by the
    // ticker and notified by the legacy root.
    this.GetEnginesRoot().AddEngine(inputEnginesHost);
    this.ticker.Add((ITickable) inputEnginesHost);
    WeaponSlotSelectionEngine weaponSlotSelectionEngine = this.GetContainer().Inject<WeaponSlotSelectionEngine>(new WeaponSlotSelectionEngine());
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) weaponSlotSelectionEngine);
    this.GetEnginesRoot().AddEngine(weaponSlotSelectionEngine);
    TooltipFadeEngine tooltipFadeEngine = this.GetContainer().Inject<TooltipFadeEngine>(new TooltipFadeEngine());
    this.GetEnginesRoot().AddEngine(tooltipFadeEngine);
    this.ticker.Add((ITickable) tooltipFadeEngine);
    this.GetEnginesRoot().AddEngine(new ComponentEngine2(this.GetContainer().Build<WorldSwitchNotifier>()));
    // aud is registered four ways: as a legacy engine, as a tickable, as a legacy component and as
    // an ECS engine. The ECS registration relies on the enginesRoot field set in BindServices.
    aud aud = this.GetContainer().Build<aud>();
    this.GetEnginesRoot().AddEngine(aud);
    this.ticker.Add((ITickable) aud);
    this.GetEnginesRoot().AddComponent(aud);
    this.enginesRoot.AddEngine((Svelto.ECS.IEngine) aud);
    // RigidbodyFreezeEngine is the instance bound with BindSelf in BindServices, not a new one.
    RigidbodyFreezeEngine rigidbodyFreezeEngine = this.GetContainer().Build<RigidbodyFreezeEngine>();
    this.GetEnginesRoot().AddEngine(rigidbodyFreezeEngine);
    this.ticker.Add((ITickableBase) rigidbodyFreezeEngine);
    ComponentEngine componentEngine = this.GetContainer().Inject<ComponentEngine>(new ComponentEngine());
    this.GetEnginesRoot().AddEngine(componentEngine);
    // ja is registered for framework destruction as well as with the legacy root and the ticker.
    ja ja = this.GetContainer().Inject<ja>(new ja());
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) ja);
    this.GetEnginesRoot().AddEngine(ja);
    this.ticker.Add((ITickable) ja);
    // The subclass's legacy engines come after all base legacy engines.
    this.RegisterLegacyEngines();
  }

  /// <summary>
  /// Creates services that must exist before framework initialization, and registers the long-lived
  /// ones with the context notifier. Builds whose result is discarded are there only to create and
  /// wire the object now.
  /// </summary>
  private void BuildServices()
  {
    // The cube database is built from the cube list, which the hub has loaded, so that it is full
    // before the framework is initialized.
    CubeTypesRequest cubeList = this.GetContainer().Build<Svelto.ServiceLayer.IServiceRequestFactory>().Create<CubeTypesRequest>();
    // The answer callback resolves CubeCatalog, which maps to CubeTypeRegistry2, and initializes
    // it from the converted cube list. It is attached before Execute on the next line so the
    // answer has a handler when it arrives.
    cubeList.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<Svelto.DataStructures.ReadOnlyDictionary<CubeTypeID, ItemDefinition2>>(types => this.GetContainer().Build<CubeCatalog>().Initialize(CubeTypeData.FromCubeList(types))));
    cubeList.Execute();
    // Results are discarded; each Build creates the object now instead of waiting for the first
    // consumer to ask for it.
    this.GetContainer().Build<KillBonusHandler>();
    this.GetContainer().Build<chd>();
    this.GetContainer().Build<PlayerTargetingInitializer>();
    this.GetContainer().Build<CubeDestroyedAudioHandler>();
    this.GetContainer().Build<dnl>();
    // Settings are loaded right after being resolved, during composition.
    FrameRateSettings frameRateSettings = this.GetContainer().Build<FrameRateSettings>();
    frameRateSettings.Load();
    this.GetContainer().Build<InGameState>();
    // A new ItemEntityBuilder is injected and then dropped, separate from the ItemEntityBuilder
    // registered with BindSelf.
    this.GetContainer().Inject<ItemEntityBuilder>(new ItemEntityBuilder());
    // Kept in a field and registered for destruction so it can act when the framework is torn
    // down.
    this.startupLogger = this.GetContainer().Build<StartupLogger>();
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) this.startupLogger);
    this.frameworkListener = this.GetContainer().Inject<emk>(new emk());
    this.contextNotifier.AddFrameworkInitializationListener((IWaitForFrameworkInitialization) this.frameworkListener);
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) this.frameworkListener);
    this.GetContainer().Inject<ServiceRequestStarter>(new ServiceRequestStarter());
    this.GetContainer().Inject<WeaponSwitchSoundEngine>(new WeaponSwitchSoundEngine());
    // The subclass hook runs once all base services above have been built, and before
    // MenuRegistrationService and MatchResultReporter are created.
    this.InjectLateDependencies();
    this.menuRegistrationService = this.GetContainer().Inject<MenuRegistrationService>(new MenuRegistrationService());
    MatchResultReporter matchResultReporter = this.GetContainer().Build<MatchResultReporter>();
    // MatchResultReporter is resolved from its BindSelf binding and registered for framework
    // destruction.
    this.contextNotifier.AddFrameworkDestructionListener((IWaitForFrameworkDestruction) matchResultReporter);
  }

  /// <summary>
  /// Resets five static holders so that state from a previous context is not seen by the one being
  /// composed.
  /// </summary>
  private void ResetStaticState()
  {
    SharedServices.ResetInstance();
    SharedState.ResetAll();
    GlobalEventBus.Shutdown();
    ServiceSingleton.ReleaseInstance();
    ChatSingleton.ResetAll();
  }

  /// <summary>
  /// Static state is reset first so that the objects it held become unreachable. The garbage
  /// collection and the wait for finalizers then reclaim them before UnloadUnusedAssets, and only
  /// then is the new context composed.
  /// </summary>
  private void Compose()
  {
    this.ResetStaticState();
    GC.Collect();
    GC.WaitForPendingFinalizers();
    Resources.UnloadUnusedAssets();
    this.ComposeRoot();
  }

  /// <summary>
  /// The subclass hook runs first; NotifyFrameworkInitialized then reaches every initialization
  /// listener added during composition, such as EmpLocatorEngine, TauntEngine,
  /// ShieldPlacementEngine, TeleportEngine2 and the emk instance.
  /// </summary>
  private void CompleteInitialization()
  {
    this.OnInitializationComplete();
    this.contextNotifier.NotifyFrameworkInitialized();
  }

  /// <summary>
  /// Holds the context and root as fields so that ScanHierarchy can be passed as a parameterless
  /// delegate.
  /// </summary>
  private sealed class HierarchyScanner
  {
    internal UnityContext context;
    internal CompositionRoot compositionRoot;

    /// <summary>
    /// First every MonoBehaviour under the context is passed through the root's add handling. Then
    /// an ECS entity is built for each descriptor holder, so injection happens before entity
    /// building.
    /// </summary>
    internal void ScanHierarchy()
    {
      // Passing true includes inactive objects, so disabled behaviours are still injected and
      // registered.
      foreach (MonoBehaviour behaviour in this.context.transform.GetComponentsInChildren<MonoBehaviour>(true))
      {
        // Null entries in the returned array are skipped rather than passed to the root.
        if (behaviour != null)
          ((IUnityContextHierarchyChangedListener) this.compositionRoot).OnMonobehaviourAdded(behaviour);
      }
      // Called without an includeInactive argument, so unlike the scan above only holders on
      // active objects are found.
      Svelto.ECS.IEntityDescriptorHolder[] descriptorHolders = this.context.GetComponentsInChildren<Svelto.ECS.IEntityDescriptorHolder>();
      // Each holder is cast to MonoBehaviour, so it must be one. Its GameObject's instance ID
      // becomes the entity ID, and the descriptor comes from BuildDescriptorType(null).
      for (int index = 0; index < descriptorHolders.Length; ++index)
        (this.compositionRoot.enginesRoot as Svelto.ECS.IEntityFactory).BuildEntity((descriptorHolders[index] as MonoBehaviour).gameObject.GetInstanceID(), descriptorHolders[index].BuildDescriptorType(null));
    }
  }
}
