/*
 * Groups several game-side pieces that share one codebase: a map-ping engine, a chat message base,
 * a heat-drain engine, a pool registry, two dispatchable commands, two achievement engines, plain
 * node holders, a binary channel message and a mech-leg jump controller. MapPingEngine keeps one
 * overlay component as shared state: OnPingReceived records each ping's time and owner there, and
 * Tick first expires old pings and then rescales and fades the live map pings. HeatEngine,
 * CapturePointAchievementEngine and ModuleAchievementEngine subscribe to events when nodes or
 * dependencies arrive and query a node database that the framework must set before their callbacks
 * or ticks run. The two commands take their payload through Inject and apply it in Execute, so
 * Inject must come first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExitGames.Client.Photon;
using Svelto.IoC;
using UnityEngine;

internal sealed class MapPingEngine : Svelto.ES.Legacy.IEngine, Svelto.Ticker.Legacy.ITickable, Svelto.IoC.IInitialize, Svelto.Ticker.Legacy.ITickableBase
{
    /// <summary>
    /// Only one overlay is held: Add replaces it and Remove sets it to null, yet UpdateExpiredPings
    /// and OnPingReceived dereference it, so an overlay must be added before the first tick or
    /// ping.
    /// </summary>
    private PingOverlayComponent _pingOverlay;
    private List<MapPingComponent2> _mapPings = new List<MapPingComponent2>();
    /// <summary>
    /// Scratch list reused every tick: expired keys are gathered here because removing entries from
    /// a Dictionary while enumerating it throws InvalidOperationException.
    /// </summary>
    private List<GameObject> _expiredPings = new List<GameObject>();

    [Inject]
    private IPingSource PingSource { get; set; }

    [Inject]
    private ProgressNotifier ProgressNotifier { get; set; }

    [Inject]
    private GameObjectPool GameObjectPool { get; set; }

    [Inject]
    private TargetLockTracker TargetLockTracker { get; set; }

    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        // PingSource is an injected property and is still null until injection completes, so the
        // listener can only be registered here.
        PingSource.AddPingListener(OnPingReceived);
    }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(PingOverlayComponent), typeof(MapPingComponent2) };
    }

    public void Add(Svelto.ES.Legacy.IComponent component)
    {
        if (component is PingOverlayComponent)
        {
            _pingOverlay = component as PingOverlayComponent;
        }
        else if (component is MapPingComponent2)
        {
            _mapPings.Add(component as MapPingComponent2);
        }
    }

    public void Remove(Svelto.ES.Legacy.IComponent component)
    {
        if (component is PingOverlayComponent)
        {
            _pingOverlay = null;
        }
        else if (component is MapPingComponent2)
        {
            _mapPings.Remove(component as MapPingComponent2);
        }
    }

    /// <summary>
    /// Expiry runs first, then each map ping is scaled and faded by its camera distance. For
    /// example, scaling 0.1 at distance -20 gives scale 1 + 0.1 * 20 = 3, tripling the initial
    /// scale; Abs makes negative and positive distances equal.
    /// </summary>
    public void Tick(float deltaTime)
    {
        UpdateExpiredPings();
        if (_mapPings.Count > 0)
        {
            float distance, scaling, fading;
            // The loop walks a copy, so Add or Remove calls on _mapPings during this pass cannot
            // break the enumeration.
            List<MapPingComponent2> pings = new List<MapPingComponent2>(_mapPings);
            foreach (MapPingComponent2 ping in pings)
            {
                distance = ping.GetCameraDistance();
                scaling = ping.GetScalingUpPercentage();
                fading = ping.GetDecresingColorPercentage();
                if (scaling > 0f)
                {
                    float scale = 1f + scaling * Mathf.Abs(distance);
                    ping.SetMapPingScale(ping.GetMapPingInitialScale() * scale);
                }
                if (fading > 0f)
                {
                    FadePingColor(distance, ping, fading);
                }
            }
        }
    }

    private void UpdateExpiredPings()
    {
        // When the local count has reached the cap (OnPingReceived has just started the cooldown),
        // the next tick resets it to zero here.
        if (_pingOverlay.GetPingCount() >= _pingOverlay.GetMaxPings())
        {
            _pingOverlay.SetPingCount(0);
        }
        Dictionary<GameObject, float> pingTimes = _pingOverlay.GetPingTimes();
        Dictionary<GameObject, int> pingOwners = _pingOverlay.GetPingOwners();
        if (pingTimes.Count > 0)
        {
            float now = Time.time;
            foreach (KeyValuePair<GameObject, float> entry in pingTimes)
            {
                // A ping expires once its age reaches the lifetime: with lifetime 5, a ping stored
                // at 10.0 expires when Time.time reaches 15.0.
                if (now - entry.Value >= _pingOverlay.GetPingLifetime())
                {
                    _expiredPings.Add(entry.Key);
                    // Only the local player's own pings lower the count, and never below zero. The
                    // owner indexer throws KeyNotFoundException if a timed ping has no owner
                    // entry; OnPingReceived always adds both together.
                    if (TargetLockTracker.GetLocalTargetId() == pingOwners[entry.Key] && _pingOverlay.GetPingCount() > 0)
                    {
                        _pingOverlay.SetPingCount(_pingOverlay.GetPingCount() - 1);
                    }
                }
            }
            for (int i = 0; i < _expiredPings.Count; i++)
            {
                GameObject ping = _expiredPings[i];
                _pingOverlay.RemovePingTime(ping);
                _pingOverlay.RemovePingOwner(ping);
                // Both overlay entries are dropped before the object is destroyed, so no later
                // tick sees a destroyed key.
                UnityEngine.Object.Destroy(ping);
            }
            _expiredPings.Clear();
        }
    }

    private void FadePingColor(float distance, MapPingComponent2 ping, float fading)
    {
        Color initial = ping.GetMapPingInitialColor();
        // Each channel is scaled by (1 - fading * |distance|): with initial r 1.0, fading 0.02 and
        // distance 10 the factor is 0.8, so r becomes 0.8. A product above 1 gives negative
        // components. The three-argument Color has alpha 1; the second colour repeats the RGB at
        // alpha 0.5.
        Color color = new Color(initial.r - fading * Mathf.Abs(distance) * initial.r, initial.g - fading * Mathf.Abs(distance) * initial.g, initial.b - fading * Mathf.Abs(distance) * initial.b);
        Color transparent = new Color(color.r, color.g, color.b, 0.5f);
        ping.SetMapPingColor(color, transparent);
    }

    private void OnPingReceived(GameObject ping, Simulation.PingType pingType, int ownerId)
    {
        // Every ping gets a time and owner entry whatever its owner, so all of them expire through
        // UpdateExpiredPings.
        _pingOverlay.AddPingTime(ping, Time.time);
        _pingOverlay.AddPingOwner(ping, ownerId);
        // Only pings owned by the local target count toward the cap; reaching it sets the cooldown
        // and reports the same duration to ProgressNotifier.
        if (ownerId == TargetLockTracker.GetLocalTargetId())
        {
            _pingOverlay.SetPingCount(_pingOverlay.GetPingCount() + 1);
            if (_pingOverlay.GetPingCount() >= _pingOverlay.GetMaxPings())
            {
                _pingOverlay.SetCooldownTime(_pingOverlay.GetCooldownDuration());
                ProgressNotifier.NotifyProgress(_pingOverlay.GetCooldownDuration());
            }
        }
    }
}

/// <summary>
/// Chat entry that carries view-state flags, a lock flag and the channel it belongs to.
/// </summary>
internal abstract class ChatMessageBase : ResourceEntry, ChatFilterableMessage
{
    public readonly ResourceEntry.ViewState Flags;
    public readonly bool IsLocked;

    /// <summary>
    /// Builds the ViewState from label and the three flags, then chains; note that locked goes into
    /// Flags while isLocked fills the separate IsLocked field.
    /// </summary>
    protected ChatMessageBase(string label, bool locked, bool selected, bool flagged, string identifier, bool isLocked, string displayName, ChannelType channel)
        : this(new ResourceEntry.ViewState(label, locked, selected, flagged), identifier, isLocked, displayName, channel)
    {
    }

    protected ChatMessageBase(ResourceEntry.ViewState flags, string identifier, bool isLocked, string displayName, ChannelType channel)
        : base(identifier, displayName)
    {
        Flags = flags;
        IsLocked = isLocked;
        Channel = channel;
    }

    public ChannelType Channel { get; private set; }

    /// <summary>
    /// The key is the localized lobby name for this identifier and channel, so one identifier can
    /// yield different keys on different channels.
    /// </summary>
    public override string ToKey()
    {
        return LobbyNameLocalizer.GetLobbyDisplayName(GetIdentifier(), Channel);
    }

    /// <summary>
    /// The name of the channel that the message belongs to.
    /// </summary>
    public string GetDescription()
    {
        return GetIdentifier();
    }

    public ChannelType GetChannelType()
    {
        return Channel;
    }

    /// <summary>
    /// Output order: channel tag, lobby display name, at most one bracketed status, the channel
    /// colour tag, the label, then the display name.
    /// </summary>
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(ChatColours.GetChannelTag(Channel));
        builder.Append(StringLookup.Lookup(1458744689));
        builder.Append(LobbyNameLocalizer.GetLobbyDisplayName(GetIdentifier(), Channel));
        builder.Append(StringLookup.Lookup(1458744686));
        // Reads Flags.IsLocked, not the IsLocked field; locked outranks highlighted, which
        // outranks selected, so only the first matching status is written.
        if (Flags.IsLocked)
        {
            builder.Append('[');
            builder.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458756813)));
            builder.Append(StringLookup.Lookup(1458744686));
        }
        else if (Flags.IsHighlighted)
        {
            builder.Append('[');
            builder.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458756670)));
            builder.Append(StringLookup.Lookup(1458744686));
        }
        else if (Flags.IsSelected)
        {
            builder.Append('[');
            builder.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458756645)));
            builder.Append(StringLookup.Lookup(1458744686));
        }
        builder.Append(ChatColours.ColourTag(ChatColours.GetColour(Channel)));
        builder.Append(Flags.Label);
        builder.Append(StringLookup.Lookup(1458756630));
        builder.Append(GetDisplayName());
        builder.Append(StringLookup.Lookup(1458744665));
        return builder.ToString();
    }
}

/// <summary>
/// Drains one shared heat source while the local player is draining, and toggles its recharging as
/// drain starts and stops.
/// </summary>
internal sealed class HeatEngine : Svelto.ECS.Internal.INodesEngine, Svelto.Ticker.Legacy.ITickable, Svelto.ECS.IQueryableNodeEngine, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine, Svelto.Ticker.Legacy.ITickableBase
{
    /// <summary>
    /// Set from the most recently added EngineNode2 and cleared on its removal; Tick and
    /// UpdateRecharging dereference it, so it must be present while any player drains.
    /// </summary>
    private IHeatSource _heatSource;
    private Svelto.ECS.IEngineNodeDB _nodesDB;

    Type[] Svelto.ECS.Internal.INodesEngine.AcceptedNodes()
    {
        return new Type[] { typeof(PlayerNode5), typeof(EngineNode2), typeof(StunnableNode) };
    }

    public void Add(Svelto.ECS.INode node)
    {
        if (node is PlayerNode5)
        {
            PlayerNode5 player = node as PlayerNode5;
            if (player.presentation.IsLocalPlayer())
            {
                // Only the local player's drain observable is subscribed here.
                player.identity.GetDrainObservable().subscribers += OnDrainChanged;
            }
        }
        else if (node is EngineNode2)
        {
            _heatSource = (node as EngineNode2).HeatSource;
        }
    }

    /// <summary>
    /// Drain rate is a running sum: starts add their Ratio and ends subtract it. With sources 0.3
    /// and 0.2 the rate is 0.5; ending the first leaves 0.2 and draining continues; ending the
    /// second drops it to 0, which stops draining and turns recharging on.
    /// </summary>
    private void OnDrainChanged(IHealthState state, ValueSnapshot snapshot)
    {
        if (snapshot.HasValue)
        {
            state.SetDrainRate(state.GetDrainRate() + snapshot.Ratio);
            state.SetDraining(true);
            UpdateRecharging(snapshot.Count, false);
        }
        else
        {
            state.SetDrainRate(state.GetDrainRate() - snapshot.Ratio);
            // Clamping to zero also absorbs float residue, so repeated add and subtract cannot
            // leave a small negative rate.
            if (state.GetDrainRate() <= 0f)
            {
                state.SetDrainRate(0f);
                state.SetDraining(false);
                UpdateRecharging(snapshot.Count, true);
            }
        }
    }

    public void Remove(Svelto.ECS.INode node)
    {
        if (node is PlayerNode5)
        {
            PlayerNode5 player = node as PlayerNode5;
            player.identity.GetDrainObservable().subscribers -= OnDrainChanged;
        }
        else if (node is EngineNode2)
        {
            _heatSource = null;
        }
    }

    /// <summary>
    /// Uses Unity's Time.deltaTime rather than the parameter. With charge 10, rate 2 and a 0.5 s
    /// frame, charge becomes 9; Math.Max keeps it from going below zero.
    /// </summary>
    public void Tick(float deltaTime)
    {
        Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ECS.INode, PlayerNode5> players = GetNodesDB().QueryNodes<PlayerNode5>();
        for (int i = 0; i < players.Count; i++)
        {
            PlayerNode5 player = players[i];
            if (player.identity.IsDraining())
            {
                if (_heatSource.GetCharge() > 0f)
                {
                    _heatSource.SetCharge(Math.Max(0f, _heatSource.GetCharge() - player.identity.GetDrainRate() * Time.deltaTime));
                    // The audio parameter is 1 minus the charge ratio, so it rises as the charge
                    // empties.
                    Fabric.EventManager.Instance.SetParameter(StringLookup.Lookup(1458817919), StringLookup.Lookup(1458817902), 1f - _heatSource.GetChargeRatio(), null);
                }
                else
                {
                    // Once charge is at or below zero, draining is switched off before the
                    // depleted event is dispatched with the player's ID, so later ticks do not
                    // dispatch it again unless draining is set once more.
                    int playerId = player.ID;
                    player.identity.SetDraining(false);
                    player.identity.GetDepletedObservable().Dispatch(ref playerId);
                }
            }
        }
    }

    /// <summary>
    /// Recharging changes only when a StunnableNode exists for the id and is not stunned; otherwise
    /// the heat source keeps its state.
    /// </summary>
    private void UpdateRecharging(int nodeId, bool recharging)
    {
        StunnableNode stunnable;
        if (GetNodesDB().TryQueryNode<StunnableNode>(nodeId, out stunnable) && !stunnable.stunComponent.stunned)
        {
            _heatSource.SetRecharging(recharging);
        }
    }

    private Svelto.ECS.IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    /// <summary>
    /// Write-only; the framework assigns the database, and it must be set before Tick or any drain
    /// callback runs.
    /// </summary>
    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }
}


internal sealed class GridCell
{
    public int Row;
    public int Column;
    public uint Key = 3950293873u;
}

/// <summary>
/// Observable of SpawnPoint values; SpawnEnemyCommand dispatches through it.
/// </summary>
internal sealed class HitObservable : Svelto.Observer.Observable<SpawnPoint>
{
}

/// <summary>
/// Two maps of ring buffers with capacity 20, keyed by spawn id and by queue id.
/// </summary>
internal sealed class PoolRegistry
{
    public Dictionary<int, RingBuffer<PhysicsSnapshot>> spawnBuckets = new Dictionary<int, RingBuffer<PhysicsSnapshot>>();
    public Dictionary<int, RingBuffer<QueueBucketItem>> queueBuckets = new Dictionary<int, RingBuffer<QueueBucketItem>>();

    /// <summary>
    /// A spawn bucket is created when absent, and in both cases a new snapshot of the rigidbodies
    /// is passed to Fill. A queue bucket is only created when absent, so an existing one keeps its
    /// contents.
    /// </summary>
    public void Register(int queueId, int spawnId, List<RigidbodyStripper> rigidbodies)
    {
        if (!spawnBuckets.ContainsKey(spawnId))
        {
            RingBuffer<PhysicsSnapshot> buffer = new RingBuffer<PhysicsSnapshot>(20);
            buffer.Fill(new PhysicsSnapshot(rigidbodies, null));
            spawnBuckets.Add(spawnId, buffer);
        }
        else
        {
            spawnBuckets[spawnId].Fill(new PhysicsSnapshot(rigidbodies, null));
        }
        if (!queueBuckets.ContainsKey(queueId))
        {
            queueBuckets.Add(queueId, new RingBuffer<QueueBucketItem>(20));
        }
    }

    /// <summary>
    /// Unknown ids are ignored, so repeated removal is harmless.
    /// </summary>
    public void RemoveSpawnBucket(int spawnId)
    {
        if (spawnBuckets.ContainsKey(spawnId))
        {
            spawnBuckets.Remove(spawnId);
        }
    }

    public void RemoveQueueBucket(int queueId)
    {
        if (queueBuckets.ContainsKey(queueId))
        {
            queueBuckets.Remove(queueId);
        }
    }

    /// <summary>
    /// Returns null for an unknown id, so callers must check before use.
    /// </summary>
    public RingBuffer<PhysicsSnapshot> GetSpawnBucket(int spawnId)
    {
        if (spawnBuckets.ContainsKey(spawnId))
        {
            return spawnBuckets[spawnId];
        }
        return null;
    }

    public RingBuffer<QueueBucketItem> GetQueueBucket(int queueId)
    {
        if (queueBuckets.ContainsKey(queueId))
        {
            return queueBuckets[queueId];
        }
        return null;
    }
}

/// <summary>
/// Command whose Inject stores a float payload and whose Execute sets the time, resumes, ends the
/// countdown and applies the config, in that order.
/// </summary>
internal sealed class ResetLevelCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand
{
    private FloatSerializable _data;

    [Inject]
    public GameTimeSource SessionService { private get; set; }

    [Inject]
    public LobbyCountdownTicker LevelService { private get; set; }

    [Inject]
    public ConfigProvider PlayerService { private get; set; }

    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency)
    {
        // The as-cast yields null for any other payload type, and Execute then throws
        // NullReferenceException, so Inject must receive a FloatSerializable first.
        _data = dependency as FloatSerializable;
        return this;
    }

    public void Execute()
    {
        SessionService.SetTime(_data.Value);
        SessionService.Resume();
        LevelService.FinishCountdown();
        PlayerService.Apply();
    }
}

internal sealed class SpawnEnemyCommand : Svelto.Command.Dispatcher.IDispatchableCommandWithDependency, Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand
{
    private PlayerStateSerializable _state;

    [Inject]
    public TargetLockTracker PlayerContext { private get; set; }

    [Inject]
    public CubeObjectProvider Spawner { private get; set; }

    [Inject]
    public HitObservable HitObservable { private get; set; }

    public Svelto.Command.Dispatcher.IDispatchableCommand Inject(object dependency)
    {
        _state = dependency as PlayerStateSerializable;
        return this;
    }

    /// <summary>
    /// Acts only for targets that are not local. The point is one velocity step ahead: position
    /// (0,0,0) and velocity (1,0,2) give point (1,0,2) with direction (1,0,2). Any exception is
    /// logged and swallowed.
    /// </summary>
    public void Execute()
    {
        bool isLocal = PlayerContext.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, _state.WeaponIndex2);
        if (!isLocal)
        {
            try
            {
                GameObject cube = Spawner.FindPlayerCube(_state.Tint, _state.PoseIndex);
                if (!IsMissing(cube))
                {
                    Vector3 position = _state.Position + _state.Velocity;
                    Vector3 direction = _state.Velocity;
                    int instanceId = cube.GetInstanceID();
                    SpawnPoint spawnPoint = new SpawnPoint(instanceId, direction, position);
                    HitObservable.Dispatch(ref spawnPoint);
                }
            }
            catch (Exception exception)
            {
                Utility.Console.LogException(exception);
            }
        }
    }

    private bool IsMissing(GameObject cube)
    {
        // UnityEngine.Object overloads ==, so a destroyed cube also counts as missing here.
        return cube == null;
    }
}

/// <summary>
/// Registers its slot-change action in the constructor and removes it on framework destruction, so
/// those two calls bracket its lifetime.
/// </summary>
internal sealed class CapturePointAchievementEngine : Svelto.ECS.IQueryableNodeEngine, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.IEngine
{
    private Svelto.ECS.IEngineNodeDB _nodesDB;
    private CubeChangeObserver _observer;
    /// <summary>
    /// -1 marks the local machine id as unresolved; it is looked up on the first qualifying capture
    /// and then reused.
    /// </summary>
    private int _localMachineId = -1;

    public CapturePointAchievementEngine(CubeChangeObserver observer)
    {
        _observer = observer;
        _observer.AddAction(new Svelto.Observer.ObserverAction<PlayerCubeSlotData>(OnSlotChanged));
    }

    [Inject]
    private Achievements.IAchievementManager AchievementManager { get; set; }

    [Inject]
    private TargetLockTracker TargetLockTracker { get; set; }

    [Inject]
    private TargetRegistryService TargetRegistry { get; set; }

    private Svelto.ECS.IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }

    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        _observer.RemoveAction(new Svelto.Observer.ObserverAction<PlayerCubeSlotData>(OnSlotChanged));
    }

    private void OnSlotChanged(ref PlayerCubeSlotData data)
    {
        EquipmentNode capturePoint;
        // A capture counts only if the event is Captured, its level is the local group, and a
        // capture-point node exists for the event's row.
        if (data.slotKind == CapturePointEventType.Captured && TargetLockTracker.IsLocalGroup(data.level) && GetNodesDB().TryQueryNode<EquipmentNode>(data.row, out capturePoint))
        {
            if (_localMachineId == -1)
            {
                _localMachineId = TargetRegistry.GetTargetId(Simulation.Hardware.Weapons.TargetType.Player, TargetLockTracker.GetLocalTargetId());
            }
            EntityNodeWithParts machine;
            if (GetNodesDB().TryQueryNode<EntityNodeWithParts>(_localMachineId, out machine))
            {
                // In range means the centre of mass of the machine's primary rigidbody lies within
                // the capture point's radius of the slot object's position.
                bool inRange = TransformUtility.IsWithinRadius(machine.primaryPart.rb.worldCenterOfMass, capturePoint.itemInfo.GetSlotObject().transform.position, capturePoint.itemStats.GetRadius());
                if (inRange)
                {
                    AchievementManager.CapturedPoint();
                }
            }
        }
    }
}

/// <summary>
/// Counts activations per item category for local weapons and the local cloak, and reports every
/// count when the camera controller invokes ReportActivations.
/// </summary>
internal sealed class ModuleAchievementEngine : Svelto.ECS.Internal.INodesEngine, Svelto.ECS.IQueryableNodeEngine, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ECS.Internal.INodeEngine, Svelto.ECS.IEngine
{
    private Svelto.ECS.IEngineNodeDB _nodesDB;
    private OwnerNode _cloakOwner;
    /// <summary>
    /// Keys are created in Add; the ++ in the handlers throws KeyNotFoundException for a missing
    /// key, and Dictionary.Add throws ArgumentException if a second local OwnerNode adds the cloak
    /// key again.
    /// </summary>
    private Dictionary<ItemCategory, int> _activationCounts = new Dictionary<ItemCategory, int>();
    private List<WeaponNode> _weapons = new List<WeaponNode>();

    [Inject]
    private Achievements.IAchievementManager AchievementManager { get; set; }

    [Inject]
    private CameraController CameraController { get; set; }

    public void OnDependenciesInjected()
    {
        // CameraController is injected, so ReportActivations can only be handed over once
        // injection has finished.
        CameraController.ncz(new Action<bool>(ReportActivations));
    }

    public void OnFrameworkDestroyed()
    {
        CameraController.nda(new Action<bool>(ReportActivations));
    }

    private Svelto.ECS.IEngineNodeDB GetNodesDB()
    {
        return _nodesDB;
    }

    public Svelto.ECS.IEngineNodeDB nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(WeaponNode), typeof(OwnerNode) };
    }

    public void Add(Svelto.ECS.INode node)
    {
        if (node is WeaponNode)
        {
            WeaponNode weapon = node as WeaponNode;
            if (weapon.WeaponDescriptor.IsLocal())
            {
                _weapons.Add(weapon);
                ItemCategory category = weapon.AmmoSet.itemDescriptor.itemCategory;
                // Cloak-category weapons join _weapons but are not subscribed; cloak use is
                // counted through the OwnerNode link instead.
                if (category != ItemCategory.CloakModule)
                {
                    if (!_activationCounts.ContainsKey(category))
                    {
                        _activationCounts.Add(category, 0);
                    }
                    weapon.PhysicsBody.GetActivationEvent().subscribers += OnModuleActivated;
                }
            }
        }
        else if (node is OwnerNode)
        {
            OwnerNode owner = node as OwnerNode;
            if (owner.Body.IsLocalPlayer())
            {
                _cloakOwner = owner;
                _activationCounts.Add(ItemCategory.CloakModule, 0);
                owner.Link.Activated().subscribers += OnCloakActivated;
            }
        }
    }

    public void Remove(Svelto.ECS.INode node)
    {
        if (node is WeaponNode)
        {
            WeaponNode weapon = node as WeaponNode;
            if (_weapons.Contains(weapon))
            {
                _weapons.Remove(weapon);
                weapon.PhysicsBody.GetActivationEvent().subscribers -= OnModuleActivated;
            }
        }
        else if (node is OwnerNode)
        {
            OwnerNode owner = node as OwnerNode;
            if (_cloakOwner == owner)
            {
                owner.Link.Activated().subscribers -= OnCloakActivated;
                _cloakOwner = null;
            }
        }
    }

    private void OnModuleActivated(ModuleEquipEvent equipEvent, int nodeId)
    {
        WeaponNode weapon;
        // Unknown node ids are ignored; counts already gathered stay after a weapon is removed.
        if (GetNodesDB().TryQueryNode<WeaponNode>(nodeId, out weapon))
        {
            ItemCategory category = weapon.AmmoSet.itemDescriptor.itemCategory;
            _activationCounts[category]++;
        }
    }

    private void OnCloakActivated(CloakEquipEvent cloakEvent, int nodeId)
    {
        _activationCounts[ItemCategory.CloakModule]++;
    }

    /// <summary>
    /// Reports every category, zeros included, and leaves the counts unchanged, so later reports
    /// include earlier activations.
    /// </summary>
    private void ReportActivations(bool value)
    {
        foreach (KeyValuePair<ItemCategory, int> entry in _activationCounts)
        {
            AchievementManager.ActivatedModule(entry.Key, entry.Value);
        }
    }
}

/// <summary>
/// Node with an ID that only holds component references; it has no logic.
/// </summary>
internal sealed class MachineNode8 : Svelto.ECS.NodeWithID
{
    public AnalogInputSource Health;
    public PositionComponent Position;
    public MovementData2 Team;
    public Simulation.Hardware.Movement.Aerofoil.IMachineAerofoilComponent Aerofoil;
    public Simulation.IMachineStunComponent Stun;
    public IAudioOwner Hitbox;
}

internal sealed class TurretNode2 : Svelto.ECS.NodeWithID
{
    public WeaponComponent Weapon;
    public AmmoComponent Ammo;
    public IAudioOwner Targeting;
    public MovementData2 Team;
}

/// <summary>
/// Message carrying a channel, a priority and a timeout.
/// </summary>
internal sealed class ChannelMessage : MessageBase
{
    public float Timeout;
    public int Channel;
    public int Priority;

    public ChannelMessage(byte[] data)
        : base(data)
    {
    }

    /// <summary>
    /// This constructor leaves Priority at 0.
    /// </summary>
    public ChannelMessage(float timeout, int channel)
    {
        Timeout = timeout;
        Channel = channel;
    }

    /// <summary>
    /// Layout is 6 bytes: channel byte, priority byte, then the timeout as a 4-byte little-endian
    /// float. The byte casts keep only the low 8 bits, so channel 300 is written as 44.
    /// </summary>
    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                writer.Write((byte)Channel);
                writer.Write((byte)Priority);
                writer.Write(Timeout);
                return stream.ToArray();
            }
        }
    }

    /// <summary>
    /// Reads the same order Serialize writes; values come back in 0 to 255, and data shorter than 6
    /// bytes throws EndOfStreamException.
    /// </summary>
    public override void Deserialize(byte[] data)
    {
        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                Channel = reader.ReadByte();
                Priority = reader.ReadByte();
                Timeout = reader.ReadSingle();
            }
        }
    }
}

internal sealed class BalloonNode : Svelto.ECS.NodeWithID
{
    public Simulation.Hardware.Cosmetic.Balloon.IBalloonComponent Balloon;
    public AmmoData Position;
    public AerofoilComponent Velocity;
    public WeaponConfig Owner;
    public PositionComponent Stats;
}

/// <summary>
/// Bot component that drives mech legs and their jumps; the base receives the machine's first child
/// Rigidbody.
/// </summary>
internal class MechLegJumpController : IBotComponent
{
    private MachineInputData _input;

    public MechLegJumpController(GameObject machine, WeaponTargetMap targetMap, MachineInputData input)
        : base(machine.GetComponentInChildren<Rigidbody>(), targetMap)
    {
        _input = input;
    }

    /// <summary>
    /// Input is checked before the timer so a new jump resets jumpTimer before this frame's
    /// countdown; with no legs nothing runs.
    /// </summary>
    public override void UpdateJumpState(float deltaTime)
    {
        if (legs.Count <= 0)
        {
            return;
        }
        CheckJumpInput();
        UpdateJumpTimer(deltaTime);
        ApplyJump(deltaTime);
    }

    /// <summary>
    /// Legs without T are skipped; hidden legs still update cached values and body, but their foot
    /// snaps to the default position instead of being placed.
    /// </summary>
    public override void UpdateLegs(float deltaTime)
    {
        if (legs.Count <= 0)
        {
            return;
        }
        CacheMachineValues();
        for (int i = 0; i < legs.Count; i++)
        {
            Simulation.CubeMechLeg leg = legs[i];
            if (leg.T == null)
            {
                continue;
            }
            if (!leg.isHidden)
            {
                leg.UpdateCachedValues();
                UpdateLegTarget(leg);
                UpdateLegStep(leg, deltaTime);
                UpdateFootPlacement(leg);
                UpdateLegBody(leg, deltaTime);
                UpdateLegGraphics(leg, deltaTime);
            }
            else
            {
                leg.UpdateCachedValues();
                UpdateLegBody(leg, deltaTime);
                leg.footPosition = leg.legData.defaultFootPosition;
            }
        }
    }

    private void UpdateJumpTimer(float deltaTime)
    {
        // The timer keeps counting below zero, and while it is at or below zero every jumping flag
        // is cleared each frame.
        jumpTimer -= deltaTime;
        if (jumpTimer <= 0f)
        {
            for (int i = 0; i < legs.Count; i++)
            {
                Simulation.LegData data = legs[i].legData;
                if (data.IsJumping())
                {
                    data.SetJumping(false);
                }
            }
        }
    }

    private void CheckJumpInput()
    {
        // jumpTriggered latches until moveUpwards is released, so holding the input gives one
        // jump. A leg in the air or stumbling aborts without latching, so the jump is retried next
        // frame while held.
        if (_input.moveUpwards && !jumpTriggered)
        {
            for (int i = 0; i < legs.Count; i++)
            {
                Simulation.LegData data = legs[i].legData;
                if (data.IsInAir() || data.isStumbling)
                {
                    return;
                }
            }
            jumpTriggered = true;
            jumpTimer = jumpDuration;
            bool longJump = CanLongJump();
            for (int j = 0; j < legs.Count; j++)
            {
                Simulation.CubeMechLeg leg = legs[j];
                leg.legData.SetJumping(true);
                leg.legGraphics.playJump = true;
                // A leg gets a long jump only if CanLongJump passed and that leg has a positive
                // long-jump force.
                leg.legData.longJump = longJump && leg.legMovement.longJumpForce > 0f;
            }
        }
        else if (!_input.moveUpwards)
        {
            jumpTriggered = false;
        }
    }

    /// <summary>
    /// Needs a positive product of jump factors (any zero blocks it), an average grounded ratio
    /// above 0.8, and movement within 60 degrees of forward (dot at least 0.5). Legs grounded at 1,
    /// 1, 0.8 and 0.6 average 0.85 and pass.
    /// </summary>
    private bool CanLongJump()
    {
        float jumpFactor = 1f;
        float groundedRatio = 0f;
        Vector3 direction = Vector3.zero;
        for (int i = 0; i < legs.Count; i++)
        {
            Simulation.CubeMechLeg leg = legs[i];
            jumpFactor *= leg.legMovement.GetJumpFactor();
            groundedRatio += leg.legData.groundedRatio;
            direction += leg.legData.moveDirection;
        }
        // Callers return early when there are no legs, so this division never uses a zero count.
        groundedRatio /= legs.Count;
        bool canJump = jumpFactor > 0f && groundedRatio > 0.8f;
        if (canJump)
        {
            direction.y = 0f;
            // If the summed move directions cancel out, Unity's Normalize returns a zero vector,
            // the dot is 0, and no long jump is allowed.
            direction.Normalize();
            // Cross of the machine's right axis with world up gives its heading projected onto the
            // horizontal plane.
            Vector3 forward = Vector3.Cross(machineRigidbody.transform.right, Vector3.up);
            if (Vector3.Dot(direction, forward) < 0.5f)
            {
                canJump = false;
            }
        }
        return canJump;
    }
}
