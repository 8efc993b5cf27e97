/*
 * Routes match events for the local player to bonus and tracking services, and holds back the
 * start of multiplayer simulation until a ready flag is set. Listeners are registered on injection
 * and removed, with the same handlers, when the framework is destroyed. Missed hits are sent as a
 * network command through one reused packet, while confirmed hits and heals go to the tracking
 * services. A completed player load resets per-match state.
 */
using System.Collections;
using RCNetwork.Events;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Tasks;

internal class WeaponsStartup : IInitialize, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Created once and reused for every dispatch; its fields are overwritten before each send.
    /// </summary>
    SyncDataPacket _syncPacket;
    /// <summary>
    /// Set by MarkReady, OnFrameworkInitialized or OnFrameworkWaitCompleted; nothing in this class
    /// clears it.
    /// </summary>
    bool _ready;

    [Inject]
    internal WorldSwitchNotifier WorldSwitchNotifier { get; set; }
    [Inject]
    internal CubeCatalog CubeWeights { private get; set; }
    [Inject]
    public HitRegistrar MatchStateNotifier { get; set; }
    [Inject]
    public TargetEventHub ShotResolver { private get; set; }
    [Inject]
    public TargetLockTracker TeamRelations { get; set; }
    [Inject]
    public TeamMateBonusProtector WeaponSlotManager { private get; set; }
    [Inject]
    public DefendBaseBonusTicker WeaponStateController { private get; set; }
    [Inject]
    public HealCubesBonusRequester TargetSelector { private get; set; }
    [Inject]
    public PlayerEventHub PlayerStateNotifier { get; set; }
    [Inject]
    public CubeBonusRequestSender WeaponPlacementService { get; set; }
    [Inject]
    public HealAssistTracker PlayerEffects { private get; set; }
    [Inject]
    public LobbyService PlayerAudioCues { private get; set; }
    [Inject]
    public INetworkCommandDispatcher NetworkRequests { get; set; }

    public virtual void OnDependenciesInjected()
    {
        WorldSwitchNotifier.AddModeChangedListener(OnModeChange);

        _syncPacket = new SyncDataPacket(0);

        MatchStateNotifier.AddHitConfirmed(OnHitConfirmed);
        ShotResolver.AddEnemyAction(OnCubesHealed);
        PlayerStateNotifier.AddCompleted(OnPlayerLoadCompleted);
        MatchStateNotifier.AddHitMissed(OnHitMissed);
    }

    public virtual void OnFrameworkDestroyed()
    {
        WorldSwitchNotifier.RemoveModeChangedListener(OnModeChange);

        MatchStateNotifier.RemoveHitConfirmed(OnHitConfirmed);
        ShotResolver.RemoveEnemyAction(OnCubesHealed);
        PlayerStateNotifier.RemoveCompleted(OnPlayerLoadCompleted);
        MatchStateNotifier.RemoveHitMissed(OnHitMissed);
    }

    public void MarkReady()
    {
        _ready = true;
    }

    void OnModeChange(WorldSwitchMode mode)
    {
        // Only a switch to SimulationMP adds the wait task to the world switch's task collection.
        if (mode == WorldSwitchMode.SimulationMP)
            ((TaskCollection)WorldSwitchNotifier.GetTasks()).Add(WaitUntilSimulationReady());
    }

    public virtual void OnFrameworkInitialized()
    {
        _ready = true;
    }

    public virtual void OnFrameworkWaitCompleted()
    {
        _ready = true;
    }

    /// <summary>
    /// Yields once per step until _ready is true; if it is already true, the enumerator ends at
    /// once.
    /// </summary>
    protected IEnumerator WaitUntilSimulationReady()
    {
        while (!_ready)
            yield return null;
    }

    void OnPlayerLoadCompleted(LoadRequest request)
    {
        // Only the local player's load resets anything: audio and effects are reset only in normal
        // mode, and the other three services on every local load.
        if (TeamRelations.IsLocalTarget(TargetType.Player, request.Id))
        {
            if (GameModeChecks.IsNormalMode(WorldSwitchController.GetGameMode()))
            {
                PlayerAudioCues.ResetState();
                PlayerEffects.ResetData();
            }

            WeaponPlacementService.OnBonusIdle();
            WeaponSlotManager.ClearPendingChange();
            WeaponStateController.Prepare();
        }
    }

    void OnHitMissed(TargetingContext context)
    {
        // Needs a target and at least one candidate; the packet carries the candidate count, the
        // target id and the first candidate's cube type ID.
        if (context.hasTarget && context.hitCandidates.Count > 0)
        {
            _syncPacket.UpdateId(context.hitCandidates.Count);
            _syncPacket.UpdateLevel(context.targetId);
            _syncPacket.UpdateFlags(context.hitCandidates[0].GetCubeData().cubeType.ID);
            NetworkRequests.DispatchCommandOne(NetworkEvent.AwardTeamBaseProtoniumDestroyedRequest, _syncPacket);
        }
    }

    void OnHitConfirmed(TargetingContext context)
    {
        // Only obstructed hits without a target are processed, and bonuses are flushed only when
        // aiming, after all three services have handled the batch.
        if (context.isObstructed && !context.hasTarget)
        {
            WeaponPlacementService.RecordCubeDestruction(context.sourceId, context.hitCandidates);
            WeaponSlotManager.ProcessCubeBatch(context.sourceId, context.hitCandidates, context.isAiming);
            WeaponStateController.OnCubesDestroyed(context.sourceId, context.hitCandidates, context.isAiming);

            if (context.isAiming)
                WeaponPlacementService.FlushBonuses();
        }
    }

    void OnCubesHealed(int playerId, int healerId, FasterList<CubeEntity> cubes, TargetType targetType)
    {
        // Records heals only when the local player healed someone other than themselves and the
        // target type is Player.
        if (TeamRelations.IsLocalTarget(TargetType.Player, healerId) && healerId != playerId && targetType == TargetType.Player)
        {
            TargetSelector.RecordHealedCubes(playerId, cubes);
        }
    }
}
