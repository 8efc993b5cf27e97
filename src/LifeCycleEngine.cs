/*
 * Lets the local player place map pings and shows pings relayed from other players. Add and Remove
 * collect the minimap, ping button panel, ping prefab factory and ping overlay, and subscribe
 * OnInput to each entity's input. Pressing one of three input axes arms a pending ping at the
 * mouse position. On release, once the overlay cooldown is over, the ping goes onto the minimap or
 * into the world, depending on where the press began. Both paths build the ping object, label it,
 * hand it to the ping source, play a sound and send a MapPingEvent; relayed pings take the same
 * local steps but are not sent.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class LifeCycleEngine : Svelto.ES.Legacy.IEngine, Svelto.IoC.IInitialize {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetLockTracker targetTracker;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private StringTable2 strings;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private MapBoundsProvider mapBoundsSource;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private GameObjectPool pool;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private Svelto.Factories.IGameObjectFactory gameObjectFactory;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IPingSource pingSource;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private INetworkCommandDispatcher commandDispatcher;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PingEventRelay pingRelay;
    /// <summary>
    /// Mouse position captured on the first frame of a press; later frames of the same press do not
    /// move it.
    /// </summary>
    private UnityEngine.Vector3 pingScreenPosition;
    /// <summary>
    /// Set by SetMapBounds and null until the bounds listener fires. Minimap placement interpolates
    /// between the two corners.
    /// </summary>
    private UnityEngine.Transform mapCornerA;
    private UnityEngine.Transform mapCornerB;
    /// <summary>
    /// True from the first frame of a press until it is placed, cancelled by cooldown, or dropped
    /// on leaving the ping context.
    /// </summary>
    private bool isPingPending;
    private MinimapComponent minimap;
    private PingButtonPanel pingButtonPanel;
    private IPingFactory pingPrefabs;
    private PingOverlayComponent pingOverlay;
    /// <summary>
    /// Type chosen by the pressed axis. It is used only when the button panel's selection is
    /// UNKNOWN.
    /// </summary>
    private Simulation.PingType pendingPingType = Simulation.PingType.UNKNOWN;
    /// <summary>
    /// Indexed by the ping type's integer value, so only types valued 0, 1 or 2 have a sound; any
    /// other value throws IndexOutOfRangeException.
    /// </summary>
    private string[] pingSounds = new string[3];


    public LifeCycleEngine() {
        pingSounds[0] = StringLookup.Lookup(1458822019);
        pingSounds[1] = StringLookup.Lookup(1458822124);
        pingSounds[2] = StringLookup.Lookup(1458822088);
    }
    [Svelto.IoC.InjectAttribute]
    private TargetLockTracker TargetTracker {
        get {
            return targetTracker;
        }
        set {
            targetTracker = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private StringTable2 Strings {
        get {
            return strings;
        }
        set {
            strings = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private MapBoundsProvider MapBoundsSource {
        get {
            return mapBoundsSource;
        }
        set {
            mapBoundsSource = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private GameObjectPool Pool {
        get {
            return pool;
        }
        set {
            pool = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private Svelto.Factories.IGameObjectFactory GameObjectFactory {
        get {
            return gameObjectFactory;
        }
        set {
            gameObjectFactory = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private IPingSource PingSource {
        get {
            return pingSource;
        }
        set {
            pingSource = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private INetworkCommandDispatcher CommandDispatcher {
        get {
            return commandDispatcher;
        }
        set {
            commandDispatcher = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    private PingEventRelay PingRelay {
        get {
            return pingRelay;
        }
        set {
            pingRelay = value;
        }
    }


    /// <summary>
    /// Subscribes to map bounds and to relayed pings once dependencies are set. The relay handler
    /// reads pingPrefabs, which only Add sets, so it is still null if a relayed ping arrives before
    /// an IPingFactory component has been added.
    /// </summary>
    void Svelto.IoC.IInitialize.OnDependenciesInjected() {
        MapBoundsSource.AddMapBoundsListener(new System.Action<UnityEngine.Transform, UnityEngine.Transform>(SetMapBounds));
        // A relayed ping carries its own position, type and player id. It is labelled, shown and
        // sounded locally, and not sent again.
        PingRelay.AddPingListener(new System.Action<UnityEngine.Vector3, Simulation.PingType, int>(delegate (UnityEngine.Vector3 position, Simulation.PingType pingType, int playerId) {
            UnityEngine.GameObject gameObject = GameObjectFactory.Build(pingPrefabs.GetPingPrefabOfType(pingType).name);
            gameObject.transform.position = position;
            gameObject.GetComponent<Simulation.MapPingComponent>().SetMapPingLabel(Strings.GetString(playerId));
            PingSource.Ping(gameObject, pingType, playerId);
            Fabric.EventManager.Instance.PostEvent(pingSounds[(int)pingType], Fabric.EventAction.PlaySound);
        }));
    }

    public System.Type[] AcceptedComponents() {
        return new System.Type[]
        {
            typeof(MinimapComponent),
            typeof(EntityComponentBase),
            typeof(PingButtonPanel),
            typeof(IPingFactory),
            typeof(PingOverlayComponent)
        };
    }
    /// <summary>
    /// Checks the types in order and acts only on the first match, so a component that is an
    /// EntityComponentBase only gets the input subscription, whatever else it implements.
    /// </summary>
    public void Add(Svelto.ES.Legacy.IComponent component) {
        if (component is EntityComponentBase) {
            (component as EntityComponentBase).AddInputListener(new System.Action<CharacterInputState>(OnInput));
        } else if (component is MinimapComponent) {
            minimap = (component as MinimapComponent);
        } else if (component is PingButtonPanel) {
            pingButtonPanel = (component as PingButtonPanel);
        } else if (component is IPingFactory) {
            pingPrefabs = (component as IPingFactory);
        } else if (component is PingOverlayComponent) {
            pingOverlay = (component as PingOverlayComponent);
        }
    }
    /// <summary>
    /// Clears the matching reference. The listener is removed with a new delegate that compares
    /// equal to the one added in Add, because both wrap OnInput on this instance.
    /// </summary>
    public void Remove(Svelto.ES.Legacy.IComponent component) {
        if (component is EntityComponentBase) {
            (component as EntityComponentBase).RemoveInputListener(new System.Action<CharacterInputState>(OnInput));
        } else if (component is MinimapComponent) {
            minimap = null;
        } else if (component is PingButtonPanel) {
            pingButtonPanel = null;
        } else if (component is IPingFactory) {
            pingPrefabs = null;
        } else if (component is PingOverlayComponent) {
            pingOverlay = null;
        }
    }


    /// <summary>
    /// Axes 16, 17 and 18 arm DANGER, MOVE_HERE and GOING_HERE pings; 16 wins over 17, and 17 over
    /// 18. Example: pressing axis 17 with the mouse at (1800, 150) arms MOVE_HERE and stores that
    /// point, and holding the axis changes nothing. On the first frame with all three axes at 0 and
    /// a cooldown of 0 or less, the ping is placed at the stored point. Releasing while the
    /// cooldown is above 0 drops the ping.
    /// </summary>
    private void OnInput(CharacterInputState input) {
        float num = input.axisValues[16];
        float num2 = input.axisValues[17];
        float num3 = input.axisValues[18];
        // minimap must already have been supplied through Add, as it is read on every input.
        if (minimap.GetIsPingContextActive() && minimap.GetCanPing()) {
            if (num > 0f) {
                if (!isPingPending) {
                    pendingPingType = Simulation.PingType.DANGER;
                    isPingPending = true;
                    pingScreenPosition = UnityEngine.Input.mousePosition;
                }
            } else if (num2 > 0f) {
                if (!isPingPending) {
                    pendingPingType = Simulation.PingType.MOVE_HERE;
                    isPingPending = true;
                    pingScreenPosition = UnityEngine.Input.mousePosition;
                }
            } else if (num3 > 0f) {
                if (!isPingPending) {
                    pendingPingType = Simulation.PingType.GOING_HERE;
                    isPingPending = true;
                    pingScreenPosition = UnityEngine.Input.mousePosition;
                }
            } else if (isPingPending && pingOverlay.GetCooldownTime() <= 0f) {
                // The flag is cleared before placement, so one press gives at most one ping.
                isPingPending = false;
                if (IsOutsideMinimap(pingScreenPosition)) {
                    PlaceWorldPing();
                    return;
                }
                PingOnMinimap();
            } else {
                isPingPending = false;
            }
        } else if (isPingPending) {
            isPingPending = false;
        }
    }
    private void PingOnMinimap() {
        PlaceMinimapPing();
    }
    /// <summary>
    /// Maps the stored screen point onto the map area. Screen x is mirrored against Screen.width,
    /// both axes are shifted by the minimap pixel offset, and the results are divided by the full
    /// map size in pixels. Example: width 1920, half size 100, offset (10, 10) and mouse (1800,
    /// 150) give (130, 140) and fractions 0.65 and 0.7. World x is then cornerA.x + 0.65 *
    /// (cornerB.x - cornerA.x), and z is found the same way with 0.7.
    /// </summary>
    private void PlaceMinimapPing() {
        float num = minimap.GetScaledHalfMapSize();
        UnityEngine.Vector2 pixelOffset = minimap.GetPixelOffset();
        UnityEngine.Vector3 vector = pingScreenPosition;
        vector = new UnityEngine.Vector3(UnityEngine.Screen.width - vector.x + pixelOffset.x, vector.y - pixelOffset.y, vector.z);
        float d = vector.x / (num * 2f);
        float d2 = vector.y / (num * 2f);
        UnityEngine.Ray ray = new UnityEngine.Ray(new UnityEngine.Vector3((mapCornerB.position.x - mapCornerA.position.x) * d + mapCornerA.position.x, 1000000f, (mapCornerB.position.z - mapCornerA.position.z) * d2 + mapCornerA.position.z), UnityEngine.Vector3.down);
        // 65536 and 131072 are bits 16 and 17, so the downward ray only hits objects on layers 16
        // and 17.
        int layerMask = 65536 + 131072;
        UnityEngine.RaycastHit raycastHit;
        // The hit result is not checked; with no hit, the default RaycastHit gives a height of 0.
        UnityEngine.Physics.Raycast(ray, out raycastHit, 1000000f, layerMask);
        UnityEngine.Vector3 vector2 = new UnityEngine.Vector3((mapCornerB.position.x - mapCornerA.position.x) * d + mapCornerA.position.x, raycastHit.point.y, (mapCornerB.position.z - mapCornerA.position.z) * d2 + mapCornerA.position.z);
        // The ping is placed only when x is below cornerA.x and above cornerB.x, and z is above
        // cornerA.z and below cornerB.z. Otherwise the press ends with nothing placed.
        if (vector2.x < mapCornerA.position.x && vector2.x > mapCornerB.position.x && vector2.z > mapCornerA.position.z && vector2.z < mapCornerB.position.z) {
            // The panel's selected type wins, and the axis-chosen type is the fallback.
            Simulation.PingType pingType = pingButtonPanel.GetSelectedPingType();
            if (pingType == Simulation.PingType.UNKNOWN) {
                pingType = pendingPingType;
            }
            UnityEngine.GameObject gameObject = GameObjectFactory.Build(pingPrefabs.GetPingPrefabOfType(pingType).name);
            gameObject.transform.position = vector2;
            gameObject.GetComponent<Simulation.MapPingComponent>().SetMapPingLabel(Strings.GetString(TargetTracker.GetLocalTargetId()));
            PingSource.Ping(gameObject, pingType, TargetTracker.GetLocalTargetId());
            Fabric.EventManager.Instance.PostEvent(pingSounds[(int)pingType], Fabric.EventAction.PlaySound);
            // The network message carries the local id, the player target group for that id, the
            // ping type and the placed position.
            CommandDispatcher.DispatchCommandOne(RCNetwork.Events.NetworkEvent.MapPingEvent, new PingMessage(TargetTracker.GetLocalTargetId(), TargetTracker.GetTargetGroup(Simulation.Hardware.Weapons.TargetType.Player, TargetTracker.GetLocalTargetId()), pingType, vector2));
        }
    }


    /// <summary>
    /// Casts from the main camera through the stored screen point, for up to 1000 units, against
    /// the cover mask. A hit on LayerIndex16 gives no ping and no sound. A miss plays a separate
    /// sound instead.
    /// </summary>
    private void PlaceWorldPing() {
        UnityEngine.RaycastHit raycastHit;
        UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(pingScreenPosition);
        if (UnityEngine.Physics.Raycast(ray, out raycastHit, 1000f, PhysicsLayers.CoverMask)) {
            if (raycastHit.transform.gameObject.layer != PhysicsLayers.LayerIndex16) {
                Simulation.PingType pingType = pingButtonPanel.GetSelectedPingType();
                if (pingType == Simulation.PingType.UNKNOWN) {
                    pingType = pendingPingType;
                }
                UnityEngine.GameObject gameObject = GameObjectFactory.Build(pingPrefabs.GetPingPrefabOfType(pingType).name);
                gameObject.transform.position = raycastHit.point;
                gameObject.GetComponent<Simulation.MapPingComponent>().SetMapPingLabel(Strings.GetString(TargetTracker.GetLocalTargetId()));
                PingSource.Ping(gameObject, pingType, TargetTracker.GetLocalTargetId());
                Fabric.EventManager.Instance.PostEvent(pingSounds[(int)pingType], Fabric.EventAction.PlaySound);
                CommandDispatcher.DispatchCommandOne(RCNetwork.Events.NetworkEvent.MapPingEvent, new PingMessage(TargetTracker.GetLocalTargetId(), TargetTracker.GetTargetGroup(Simulation.Hardware.Weapons.TargetType.Player, TargetTracker.GetLocalTargetId()), pingType, raycastHit.point));
            }
        } else {
            Fabric.EventManager.Instance.PostEvent(StringLookup.Lookup(1458821916), Fabric.EventAction.PlaySound);
        }
    }
    /// <summary>
    /// Uses the same mirrored and offset coordinates as PlaceMinimapPing; a point is outside when
    /// either coordinate exceeds the full map size. Example: with width 1920, half size 100 and
    /// offset (10, 10), mouse x 1800 gives 130 (inside) and mouse x 1500 gives 430 (outside).
    /// Negative coordinates count as inside.
    /// </summary>
    private bool IsOutsideMinimap(UnityEngine.Vector3 screenPosition) {
        float num = minimap.GetScaledHalfMapSize();
        UnityEngine.Vector2 pixelOffset = minimap.GetPixelOffset();
        UnityEngine.Vector3 vector = new UnityEngine.Vector3(UnityEngine.Screen.width - screenPosition.x + pixelOffset.x, screenPosition.y - pixelOffset.y, screenPosition.z);
        return (float)vector.x > num * 2f || (float)vector.y > num * 2f;
    }
    /// <summary>
    /// Stores the corners that PlaceMinimapPing interpolates between.
    /// </summary>
    private void SetMapBounds(UnityEngine.Transform cornerA, UnityEngine.Transform cornerB) {
        mapCornerA = cornerA;
        mapCornerB = cornerB;
    }
}
