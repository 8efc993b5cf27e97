/*
 * Turns a spawned machine into the local player and announces it. SpawnPlayer adds components such
 * as CollisionAudio, MachineInputWrapper, PlayerWeaponRaycast and CurableLocalPlayer to the body's
 * GameObject. It registers an AntiGravityTicker with the Ticker and InputSource, attaches
 * speedometer and altimeter HUDs, and names and tags the object. It then fires the spawned,
 * raycast and ready events in that order. Collaborators arrive through injected properties, which
 * must be set before SpawnPlayer runs. Each of the four events starts as a shared no-op handler
 * and is changed only through lock-free loops, so invoking it needs no null check.
 */
using Simulation.Hardware.Weapons;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

internal sealed class PlayerSpawner
{
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private AimTicker sceneContext;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private IMonoBehaviourFactory monoBehaviourFactory;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ITicker ticker;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private DataProvider dataProvider;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private IGameObjectFactory gameObjectFactory;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ConfigProvider configProvider;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private ComponentFactory resolver;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private CrosshairContext objectSetup;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private CameraAlignmentTracker playerStateService;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private MachineStunnedObserver inputSource;
  /// <summary>
  /// Each event is set in the constructor to one of the static no-op handlers, and subscribers are
  /// combined onto it.
  /// </summary>
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Action<RigidbodyStripper> onSpawned;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Action<WeaponRaycast> onRaycast;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Action<GameObject, TransformPair, bool> onReady;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private Action<int> onLevelChanged;
  /// <summary>
  /// Created lazily by the first instance and shared by all later ones.
  /// </summary>
  private static Action<RigidbodyStripper> emptySpawned;
  private static Action<WeaponRaycast> emptyRaycast;
  private static Action<GameObject, TransformPair, bool> emptyReady;
  private static Action<int> emptyLevelChanged;

  public PlayerSpawner()
  {
    if ((object) PlayerSpawner.emptySpawned == null)
      PlayerSpawner.emptySpawned = new Action<RigidbodyStripper>(PlayerSpawner.IgnoreSpawned);
    this.onSpawned = PlayerSpawner.emptySpawned;
    if ((object) PlayerSpawner.emptyRaycast == null)
      PlayerSpawner.emptyRaycast = new Action<WeaponRaycast>(PlayerSpawner.IgnoreRaycast);
    this.onRaycast = PlayerSpawner.emptyRaycast;
    if ((object) PlayerSpawner.emptyReady == null)
      PlayerSpawner.emptyReady = new Action<GameObject, TransformPair, bool>(PlayerSpawner.IgnoreReady);
    this.onReady = PlayerSpawner.emptyReady;
    if ((object) PlayerSpawner.emptyLevelChanged == null)
      PlayerSpawner.emptyLevelChanged = new Action<int>(PlayerSpawner.IgnoreLevelChanged);
    this.onLevelChanged = PlayerSpawner.emptyLevelChanged;
  }

  [Inject]
  public AimTicker SceneContext
  {
    private get
    {
      return this.sceneContext;
    }
    set
    {
      this.sceneContext = value;
    }
  }

  [Inject]
  public IMonoBehaviourFactory MonoBehaviourFactory
  {
    private get
    {
      return this.monoBehaviourFactory;
    }
    set
    {
      this.monoBehaviourFactory = value;
    }
  }

  [Inject]
  public ITicker Ticker
  {
    private get
    {
      return this.ticker;
    }
    set
    {
      this.ticker = value;
    }
  }

  [Inject]
  public DataProvider DataProvider
  {
    private get
    {
      return this.dataProvider;
    }
    set
    {
      this.dataProvider = value;
    }
  }

  [Inject]
  public IGameObjectFactory GameObjectFactory
  {
    private get
    {
      return this.gameObjectFactory;
    }
    set
    {
      this.gameObjectFactory = value;
    }
  }

  [Inject]
  public ConfigProvider ConfigProvider
  {
    private get
    {
      return this.configProvider;
    }
    set
    {
      this.configProvider = value;
    }
  }

  [Inject]
  public ComponentFactory Resolver
  {
    private get
    {
      return this.resolver;
    }
    set
    {
      this.resolver = value;
    }
  }

  [Inject]
  public CrosshairContext ObjectSetup
  {
    get
    {
      return this.objectSetup;
    }
    private set
    {
      this.objectSetup = value;
    }
  }

  [Inject]
  public CameraAlignmentTracker PlayerStateService
  {
    get
    {
      return this.playerStateService;
    }
    private set
    {
      this.playerStateService = value;
    }
  }

  [Inject]
  public MachineStunnedObserver InputSource
  {
    private get
    {
      return this.inputSource;
    }
    set
    {
      this.inputSource = value;
    }
  }

  /// <summary>
  /// b and c are not used here; they are only passed on to ready subscribers, together with the
  /// stripper's rootObject.
  /// </summary>
  public void SpawnPlayer(RigidbodyStripper a, TransformPair b, bool c)
  {
    // Holds the target object for the factory callbacks below; a new context per call keeps each
    // spawn's object separate.
    PlayerSpawner.SpawnContext context = new PlayerSpawner.SpawnContext();
    // Components are added to the cached body's GameObject; the rootObject read next is kept only
    // for the ready event.
    Rigidbody component1 = a.cachedBody;
    context.spawnedObject = component1.gameObject;
    GameObject gameObject = a.rootObject;
    context.spawnedObject.AddComponent<CollisionAudio>();
    // The built MachineInputWrapper is not kept, whereas the raycast is kept for the raycast
    // event.
    this.MonoBehaviourFactory.Build<MachineInputWrapper>(new Func<MachineInputWrapper>(context.AddMachineInput));
    PlayerWeaponRaycast playerWeaponRaycast = this.MonoBehaviourFactory.Build<PlayerWeaponRaycast>(new Func<PlayerWeaponRaycast>(context.AddPlayerWeaponRaycast));
    AntiGravityTicker antiGravity = this.Resolver.CreateComponent(typeof (AntiGravityTicker)) as AntiGravityTicker;
    antiGravity.Register(context.spawnedObject, this.Ticker, this.InputSource);
    SpeedometerHudInstaller speedometer = new SpeedometerHudInstaller();
    speedometer.AttachSpeedometerHud(component1, this.Ticker, this.GameObjectFactory, this.ConfigProvider);
    AltimeterSpawner altimeter = new AltimeterSpawner();
    altimeter.AttachAltimeter(component1, this.Ticker, this.DataProvider.ajvz(), this.GameObjectFactory, this.ConfigProvider);
    // The name and tag are set before SetupLocalPlayer and before any event fires.
    context.spawnedObject.name = StringLookup.Lookup(1458731811);
    context.spawnedObject.tag = StringLookup.Lookup(1458752397);
    this.SetupLocalPlayer(context.spawnedObject);
    this.MonoBehaviourFactory.Build<CurableLocalPlayer>(new Func<CurableLocalPlayer>(context.AddLocalPlayer));
    // Events fire only after all components exist: spawned with the stripper, raycast with the
    // PlayerWeaponRaycast upcast to WeaponRaycast, then ready with the root object and the
    // caller's b and c.
    this.onSpawned(a);
    this.onRaycast((WeaponRaycast) playerWeaponRaycast);
    this.onReady(gameObject, b, c);
  }

  /// <summary>
  /// Level subscribers are called only from here, never from SpawnPlayer.
  /// </summary>
  public void NotifyLevelChanged(int a)
  {
    this.onLevelChanged(a);
  }

  private void SetupLocalPlayer(GameObject a)
  {
    this.ObjectSetup.agta(a);
    a.AddComponent<LocallyControlTeleportAway>();
  }

  /// <summary>
  /// Lock-free subscribe: it reads the handler, builds the combined delegate and swaps it in only
  /// if the field still holds what was read, otherwise it retries with the newer value. Every
  /// subscribe and unsubscribe method below uses the same loop.
  /// </summary>
  public void SubscribeSpawned(Action<RigidbodyStripper> a)
  {
    Action<RigidbodyStripper> action = this.onSpawned;
    Action<RigidbodyStripper> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<RigidbodyStripper>>(ref this.onSpawned, comparand1 + a, action);
    }
    while (action != comparand1);
  }

  /// <summary>
  /// Removal leaves the no-op handler in place, so the event never becomes null. Removing a handler
  /// that was never added leaves the list unchanged.
  /// </summary>
  public void UnsubscribeSpawned(Action<RigidbodyStripper> a)
  {
    Action<RigidbodyStripper> action = this.onSpawned;
    Action<RigidbodyStripper> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<RigidbodyStripper>>(ref this.onSpawned, comparand1 - a, action);
    }
    while (action != comparand1);
  }

  /// <summary>
  /// Raycast subscribers receive the PlayerWeaponRaycast built during SpawnPlayer.
  /// </summary>
  public void SubscribeRaycast(Action<WeaponRaycast> a)
  {
    Action<WeaponRaycast> action = this.onRaycast;
    Action<WeaponRaycast> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<WeaponRaycast>>(ref this.onRaycast, comparand1 + a, action);
    }
    while (action != comparand1);
  }

  public void UnsubscribeRaycast(Action<WeaponRaycast> a)
  {
    Action<WeaponRaycast> action = this.onRaycast;
    Action<WeaponRaycast> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<WeaponRaycast>>(ref this.onRaycast, comparand1 - a, action);
    }
    while (action != comparand1);
  }

  /// <summary>
  /// Ready subscribers get the root object and the two values passed to SpawnPlayer.
  /// </summary>
  public void SubscribeReady(Action<GameObject, TransformPair, bool> a)
  {
    Action<GameObject, TransformPair, bool> action = this.onReady;
    Action<GameObject, TransformPair, bool> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<GameObject, TransformPair, bool>>(ref this.onReady, comparand1 + a, action);
    }
    while (action != comparand1);
  }

  public void UnsubscribeReady(Action<GameObject, TransformPair, bool> a)
  {
    Action<GameObject, TransformPair, bool> action = this.onReady;
    Action<GameObject, TransformPair, bool> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<GameObject, TransformPair, bool>>(ref this.onReady, comparand1 - a, action);
    }
    while (action != comparand1);
  }

  public void SubscribeLevel(Action<int> a)
  {
    Action<int> action = this.onLevelChanged;
    Action<int> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<int>>(ref this.onLevelChanged, comparand1 + a, action);
    }
    while (action != comparand1);
  }

  public void UnsubscribeLevel(Action<int> a)
  {
    Action<int> action = this.onLevelChanged;
    Action<int> comparand1;
    do
    {
      comparand1 = action;
      action = Interlocked.CompareExchange<Action<int>>(ref this.onLevelChanged, comparand1 - a, action);
    }
    while (action != comparand1);
  }

  /// <summary>
  /// No-op targets that give each event a non-null starting value.
  /// </summary>
  private static void IgnoreSpawned(RigidbodyStripper a)
  {
  }

  private static void IgnoreRaycast(WeaponRaycast a)
  {
  }

  private static void IgnoreReady(GameObject a, TransformPair b, bool c)
  {
  }

  private static void IgnoreLevelChanged(int a)
  {
  }

  /// <summary>
  /// spawnedObject must be set before any of these callbacks is built, since each one calls
  /// AddComponent on it.
  /// </summary>
  private sealed class SpawnContext
  {
    internal GameObject spawnedObject;

    public SpawnContext()
    {
    }

    internal MachineInputWrapper AddMachineInput()
    {
      return this.spawnedObject.AddComponent<MachineInputWrapper>();
    }

    internal PlayerWeaponRaycast AddPlayerWeaponRaycast()
    {
      return this.spawnedObject.AddComponent<PlayerWeaponRaycast>();
    }

    internal CurableLocalPlayer AddLocalPlayer()
    {
      return this.spawnedObject.AddComponent<CurableLocalPlayer>();
    }
  }
}
