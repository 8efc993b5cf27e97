/*
 * Shows the local player and remote players on a minimap by converting world positions into
 * normalized map coordinates and pushing them to a MinimapView. Handlers subscribed in
 * OnDependenciesInjected register and unregister players and start or stop UpdateLoop. An observer
 * action records spotted status. UpdateLoop moves the local sprite every frame and refreshes
 * remote visibility and sprites every tenth frame. Remote entries are keyed by target id in
 * playerEntries, while registeredPlayerIds holds raw player ids. SetMinimapView has to run before
 * any method that touches the view, and SetBounds before any coordinate conversion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using Svelto.Tasks;
using UnityEngine;

internal class MinimapPresenter : Svelto.IoC.IInitialize, IGameTimerPresenter, Svelto.Context.IWaitForFrameworkDestruction, IMinimapView
{
    void Svelto.IoC.IInitialize.OnDependenciesInjected()
    {
        // Each event is routed to a handler: Refreshed registers a player, ItemSelected removes
        // one, Completed handles a spawn and TargetRegistered handles a despawn.
        GameEvents.AddRefreshed((System.Action<LoadRequest>)OnPlayerRefreshed);
        GameEvents.AddItemSelected((System.Action<ChannelInfo>)OnPlayerRemoved);
        GameEvents.AddCompleted((System.Action<LoadRequest>)OnLocalPlayerSpawned);
        PlayerIdEvents.AddTargetRegistered((System.Action<int>)OnPlayerDespawned);
        ((Svelto.Observer.InterNamespace.Observer<KeyedFlag, KeyedFlag>)this.PlayerStateObserver).AddAction(new Svelto.Observer.ObserverAction<KeyedFlag>(OnSpottedStatusChanged));
        // UpdateLoop is supplied through a factory delegate; the routine only starts when the
        // local player registers or spawns.
        updateRoutine = TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumeratorProvider(new System.Func<System.Collections.IEnumerator>(UpdateLoop));
    }

    public void OnFrameworkDestroyed()
    {
        // Removes the state listener added in SetMinimapView.
        FrameworkRegistry.RemoveStateListener(this);
    }

    public void UnsubscribeFromEvents()
    {
        GameEvents.RemoveRefreshed((System.Action<LoadRequest>)OnPlayerRefreshed);
        PlayerIdEvents.RemoveTargetRegistered((System.Action<int>)OnPlayerDespawned);
        GameEvents.RemoveItemSelected((System.Action<ChannelInfo>)OnPlayerRemoved);
        GameEvents.RemoveCompleted((System.Action<LoadRequest>)OnLocalPlayerSpawned);
    }

    public void SetStyle(ScreenLayer style)
    {
        // Only HideAll has an effect; other styles leave visibility unchanged.
        if (style == ScreenLayer.HideAll)
        {
            this.SetVisible(false);
        }
    }

    private void OnPlayerSpotted(int playerId)
    {
        // The player id is mapped to a target id first, because playerEntries is keyed by target
        // id.
        int index = PlayerIndexMap.GetTargetId(TargetType.Player, playerId);
        if (!PlayerStateService.IsLocalTarget(TargetType.Player, playerId) && this.playerEntries.ContainsKey(index))
        {
            MinimapPlayerEntry entry = this.playerEntries[index];
            entry.isSpotted = true;
            // The ping only fires for players outside the local player's group; teammates are just
            // marked.
            if (!PlayerStateService.IsSameGroupAsLocal(TargetType.Player, playerId))
            {
                this.view.PingSpottedPlayer(playerId);
            }
        }
    }

    private void OnPlayerUnspotted(int playerId)
    {
        int index = PlayerIndexMap.GetTargetId(TargetType.Player, playerId);
        if (!PlayerStateService.IsLocalTarget(TargetType.Player, playerId) && this.playerEntries.ContainsKey(index))
        {
            MinimapPlayerEntry entry = this.playerEntries[index];
            entry.isSpotted = false;
        }
    }

    public void SetMinimapView(MinimapView minimapView)
    {
        this.view = minimapView;
        FrameworkRegistry.AddStateListener(this);
    }

    public void SetCamera(Simulation.SimulationCamera camera)
    {
        this.simulationCamera = camera;
    }

    public void SetMarkerPosition(Vector3 position, bool isOwnTeam)
    {
        this.view.SetBasePosition(this.ToMapCoordinates(position), isOwnTeam);
    }

    public void AddMarker(Vector3 position, int markerId)
    {
        this.view.SetCapturePointPosition(this.ToMapCoordinates(position), markerId);
    }

    public void SetMarkerVisible(bool isVisible, int markerId)
    {
        this.view.SetCapturePointTeam(isVisible, markerId);
    }

    public void CentreOn(Vector3 position)
    {
        this.view.SetEqualizerPosition(this.ToMapCoordinates(position));
    }

    public void SetRotationLocked(bool isLocked)
    {
        this.view.SetEqualizerOwner(isLocked);
    }

    public void ResetView()
    {
        this.view.HideEqualizer();
    }

    public void SetBounds(Vector3 min, Vector3 max)
    {
        this.worldMin = min;
        this.worldMax = max;
    }

    public void SetMapTexture(Texture texture)
    {
        this.mapTexture = texture;
    }

    void OnPlayerRefreshed(LoadRequest request)
    {
        if (PlayerStateService.IsLocalTarget(TargetType.Player, request.Id))
        {
            this.RegisterLocalPlayer(request.Id);
        }
        else
        {
            // The remote body is looked up with the descriptor's ShotIndex, not with the mapped
            // target id.
            this.RegisterRemotePlayer(request.Id, request.Descriptor.ShotIndex);
        }
    }

    void OnPlayerRemoved(ChannelInfo info)
    {
        int player = info.Index;
        if (PlayerStateService.IsLocalTarget(TargetType.Player, player))
        {
            this.UnregisterLocalPlayer();
        }
        else
        {
            this.UnregisterRemotePlayer(player);
        }
    }

    /// <summary>
    /// For the local player this starts the update loop and shows the map. For others it records
    /// the id once, so a respawn does not duplicate it.
    /// </summary>
    protected virtual void OnLocalPlayerSpawned(LoadRequest request)
    {
        int playerId = request.Id;
        if (PlayerStateService.IsLocalTarget(TargetType.Player, playerId))
        {
            this.view.RegisterMainPlayer();
            this.updateRoutine.Start((System.Action<Svelto.Tasks.PausableTaskException>)null, (System.Action)null);
            this.SetVisible(true);
        }
        else
        {
            if (!this.registeredPlayerIds.Contains(playerId))
                this.registeredPlayerIds.Add(playerId);
        }
    }

    /// <summary>
    /// A remote despawn hides the sprite and drops the id from the update list but keeps the entry,
    /// so a later spawn only has to re-add the id.
    /// </summary>
    protected virtual void OnPlayerDespawned(int playerId)
    {
        if (PlayerStateService.IsLocalTarget(TargetType.Player, playerId))
        {
            this.view.UnregisterMainPlayer();
            if (this.updateRoutine != null)
                this.updateRoutine.Stop();
            this.SetVisible(false);
        }
        else
        {
            int index = PlayerIndexMap.GetTargetId(TargetType.Player, playerId);
            if (this.playerEntries.ContainsKey(index))
            {
                MinimapPlayerEntry entry = this.playerEntries[index];
                this.SetPlayerEnabled(entry, false);
                this.registeredPlayerIds.Remove(playerId);
            }
        }
    }

    private void RegisterLocalPlayer(int playerId)
    {
        this.localPlayer = new MinimapPlayerEntry();
        this.localPlayer.playerId = playerId;
        int index = PlayerIndexMap.GetTargetId(TargetType.Player, playerId);
        this.localPlayer.body = PlayerBodyProvider.Get(TargetType.Player, index);
        this.view.RegisterMainPlayer();
        // The routine is also started in OnLocalPlayerSpawned, so both paths make the minimap
        // begin updating.
        this.updateRoutine.Start(null, null);
        this.view.OnInitialGuiDisabled();
    }

    private void RefreshLocalPlayerBody()
    {
        int index = PlayerIndexMap.GetTargetId(TargetType.Player, this.localPlayer.playerId);
        this.localPlayer.body = PlayerBodyProvider.Get(TargetType.Player, index);
    }

    private void UnregisterLocalPlayer()
    {
        this.view.UnregisterMainPlayer();
        if (this.updateRoutine != null)
            this.updateRoutine.Stop();

        this.SetVisible(false);
        // Removing the local player also detaches the event handlers, so no further registrations
        // are processed.
        UnsubscribeFromEvents();
    }

    private void SetVisible(bool isVisible)
    {
        this.view.gameObject.SetActive(isVisible);
    }

    public void Show()
    {
        this.SetVisible(true);
    }

    public void Hide()
    {
        // This only assigns the stored map texture to the view; visibility is not changed.
        this.view.SetTexture(this.mapTexture);
    }

    public void SetZoom(float zoom)
    {
        this.zoomChanged.Invoke(zoom);
    }

    private void UnregisterRemotePlayer(int playerId)
    {
        int index = PlayerIndexMap.GetTargetId(TargetType.Player, playerId);
        // Assumes an entry exists for this index; the dictionary indexer throws
        // KeyNotFoundException otherwise.
        MinimapPlayerEntry entry = this.playerEntries[index];
        this.SetPlayerEnabled(entry, false);
        this.registeredPlayerIds.Remove(playerId);
        this.view.UnregisterPlayer(playerId);
        this.playerEntries.Remove(index);
    }

    private void RegisterRemotePlayer(int playerId, int index)
    {
        this.registeredPlayerIds.Add(playerId);
        MinimapPlayerEntry entry = new MinimapPlayerEntry();
        entry.playerId = playerId;
        entry.body = PlayerBodyProvider.Get(TargetType.Player, index);
        this.playerEntries[index] = entry;

        string userName = string.Empty;
        this.PlayerNameProvider.TryGetString(playerId, out userName);
        // The third flag sent to the view is true only when the player's name has a rank and that
        // rank equals the local user's rank.
        int userRank = this.TeamRules.GetUserRank();
        int playerRank = this.TeamRules.GetIndexOf(userName);
        bool hasRank = this.TeamRules.HasRank(userName);

        this.view.RegisterPlayer(playerId, PlayerStateService.IsSameGroupAsLocal(TargetType.Player, playerId), hasRank && userRank == playerRank);
    }

    IEnumerator UpdateLoop()
    {
        int frameCounter = 0;

        while (true)
        {
            // The counter cycles 0 to 9, so remote players are refreshed on frames 0, 10, 20 and
            // so on.
            frameCounter %= 10;

            this.UpdateLocalPlayerSprite();

            // The frameCounter test sits in the loop condition, so on the other nine frames the
            // loop runs zero times.
            for (int i = 0; frameCounter == 0 && i < this.registeredPlayerIds.Count; ++i)
            {
                int player = this.registeredPlayerIds[i];
                this.UpdatePlayerVisibility(player);
                this.UpdateRemotePlayerSprite(player);
            }

            frameCounter++;
            yield return null;
        }
    }

    private void UpdatePlayerVisibility(int playerId)
    {
        int index = PlayerIndexMap.GetTargetId(TargetType.Player, playerId);
        if (!this.playerEntries.ContainsKey(index))
            return;

        MinimapPlayerEntry entry = this.playerEntries[index];

        if (PlayerStateService.IsSameGroupAsLocal(TargetType.Player, playerId))
        {
            this.SetPlayerEnabled(entry, true);
        }
        else
        {
            // Players outside the group are shown only while spotted; in the else branch isSpotted
            // is true.
            if (!entry.isSpotted)
            {
                this.SetPlayerEnabled(entry, false);
            }
            else
            {
                this.SetPlayerEnabled(entry, entry.isSpotted);
            }
        }
    }

    private void UpdateLocalPlayerSprite()
    {
        if (this.localPlayer.body != null)
        {
            // An inactive body is replaced by looking the body up again, so the sprite follows a
            // respawned body.
            if (!this.localPlayer.body.gameObject.activeInHierarchy)
            {
                this.RefreshLocalPlayerBody();
            }

            Vector2 position = this.ToMapCoordinates(this.localPlayer.body.worldCenterOfMass);
            Vector3 bodyAngles = this.localPlayer.body.rotation.eulerAngles;
            // Only yaw is kept, and it is moved to the 2D z rotation and negated. For example, a
            // yaw of 90 becomes a z rotation of -90.
            bodyAngles.z = -bodyAngles.y;
            bodyAngles.x = 0f;
            bodyAngles.y = 0f;
            Quaternion bodyRotation = Quaternion.Euler(bodyAngles);

            Vector3 cameraAngles = this.simulationCamera.transform.rotation.eulerAngles;
            cameraAngles.z = -cameraAngles.y;
            cameraAngles.x = 0f;
            cameraAngles.y = 0f;
            Quaternion cameraRotation = Quaternion.Euler(cameraAngles);

            this.view.UpdatePlayerSprite(position, bodyRotation, cameraRotation);
        }
    }

    private void UpdateRemotePlayerSprite(int playerId)
    {
        int index = PlayerIndexMap.GetTargetId(TargetType.Player, playerId);
        if (!this.playerEntries.ContainsKey(index))
            return;

        MinimapPlayerEntry entry = this.playerEntries[index];

        if (!entry.isEnabled)
            return;

        Rigidbody body = entry.body;
        if (body != null)
        {
            Vector2 position = this.ToMapCoordinates(body.worldCenterOfMass);
            // Remote sprites get no rotation, only a position.
            this.view.UpdateSprite(playerId, position, Quaternion.identity);
        }
    }

    private Vector2 ToMapCoordinates(Vector3 worldPosition)
    {
        Vector2 mapPosition = Vector2.zero;
        // Bounds map linearly to 0 through 1, and world z becomes map y. For example, min.x -100,
        // max.x 100 and x 50 give 0.75. Equal bounds on an axis divide by zero.
        mapPosition.x = (worldPosition.x - this.worldMin.x) / (this.worldMax.x - this.worldMin.x);
        mapPosition.y = (worldPosition.z - this.worldMin.z) / (this.worldMax.z - this.worldMin.z);
        return mapPosition;
    }

    protected void SetPlayerEnabled(MinimapPlayerEntry entry, bool isEnabled)
    {
        // Nothing happens when the state is unchanged, so the view call and any ping occur only on
        // transitions.
        if (entry.isEnabled != isEnabled)
        {
            entry.isEnabled = isEnabled;
            this.view.Enable(entry.playerId, entry.isEnabled);
            if (isEnabled && entry.isSpotted)
            {
                this.view.PingSpottedPlayer(entry.playerId);
            }
        }
    }

    public bool IsMarkerVisible(int player)
    {
        int playerID = this.PlayerIndexMap.GetTargetId(TargetType.Player, player);
        bool result = this.playerEntries.ContainsKey(playerID) && this.playerEntries[playerID].isEnabled;
        return result;
    }

    void OnSpottedStatusChanged(ref KeyedFlag status)
    {
        if (status.isActive)
        {
            this.OnPlayerSpotted(status.Id);
        }
        else
        {
            this.OnPlayerUnspotted(status.Id);
        }
    }

    /// <summary>
    /// Starts as an empty delegate, so Invoke in SetZoom works with no listeners attached.
    /// </summary>
    private Action<float> zoomChanged = delegate (float zoom)
    {
    };
    [Svelto.IoC.InjectAttribute]
    public StringTable2 PlayerNameProvider
    {
        private get
        {
            return this.playerNameProvider;
        }
        set
        {
            this.playerNameProvider = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public TargetLockTracker PlayerStateService
    {
        get
        {
            return this.playerStateService;
        }
        set
        {
            this.playerStateService = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public TargetRegistryService PlayerIndexMap
    {
        get
        {
            return this.playerIndexMap;
        }
        set
        {
            this.playerIndexMap = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public RigidbodyRegistry PlayerBodyProvider
    {
        private get
        {
            return this.playerBodyProvider;
        }
        set
        {
            this.playerBodyProvider = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public PlayerEventHub GameEvents
    {
        private get
        {
            return this.gameEvents;
        }
        set
        {
            this.gameEvents = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public HitRegistrar PlayerIdEvents
    {
        private get
        {
            return this.playerIdEvents;
        }
        set
        {
            this.playerIdEvents = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public ObservableAdapter2 PlayerStateObserver
    {
        private get
        {
            return this.playerStateObserver;
        }
        set
        {
            this.playerStateObserver = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public UserStatsProvider TeamRules
    {
        private get
        {
            return this.teamRules;
        }
        set
        {
            this.teamRules = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public IStateSink FrameworkRegistry
    {
        private get
        {
            return this.frameworkRegistry;
        }
        set
        {
            this.frameworkRegistry = value;
        }
    }

    public void AddZoomListener(System.Action<float> listener)
    {
        this.zoomChanged += listener;
    }

    public void RemoveZoomListener(System.Action<float> listener)
    {
        this.zoomChanged -= listener;
    }

    /// <summary>
    /// Raw player ids that UpdateLoop walks for visibility and sprite updates.
    /// </summary>
    protected List<int> registeredPlayerIds = new List<int>();

    /// <summary>
    /// Remote entries keyed by the target id from PlayerIndexMap, not by player id.
    /// </summary>
    protected Dictionary<int, MinimapPlayerEntry> playerEntries = new Dictionary<int, MinimapPlayerEntry>();
    protected MinimapView view;
    protected Svelto.Tasks.ITaskRoutine updateRoutine;
    private Vector3 worldMin;
    private Vector3 worldMax;
    private Texture mapTexture;
    /// <summary>
    /// Set by RegisterLocalPlayer; UpdateLocalPlayerSprite reads its body every frame.
    /// </summary>
    private MinimapPlayerEntry localPlayer;
    private Simulation.SimulationCamera simulationCamera;

    private StringTable2 playerNameProvider;

    private TargetLockTracker playerStateService;

    private TargetRegistryService playerIndexMap;

    private RigidbodyRegistry playerBodyProvider;

    private PlayerEventHub gameEvents;

    private HitRegistrar playerIdEvents;

    private ObservableAdapter2 playerStateObserver;

    private UserStatsProvider teamRules;

    private IStateSink frameworkRegistry;

    /// <summary>
    /// Per-player minimap state: isEnabled mirrors what was last sent to the view, and isSpotted is
    /// set by the observer.
    /// </summary>
    protected sealed class MinimapPlayerEntry
    {
        public int playerId;
        public bool isEnabled;
        public bool isSpotted;
        public Rigidbody body;
    }

}
