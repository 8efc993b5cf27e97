/*
 * Chooses the music loop from match events. After injection it listens for team base health and
 * for time updates. SetMusicManager starts the music only when the master volume is above zero,
 * and only then subscribes to outpost and demo-flow changes. Base hull at or above 0.95 on either
 * side switches to the end-game loop. Once both sides drop back below it, the secondary or main
 * loop returns, depending on the last outpost state. The handlers call _musicManager, so
 * SetMusicManager must run before they fire.
 */
#pragma warning disable
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.IoC;

internal sealed class ChatHandler : IInitialize, IWaitForFrameworkDestruction, IChatHandler2
{
    #region Init

    public ChatHandler
    (
        LocalObserver      outpostDestructionEngine,
        CubeChangeObserver demoFlowEngine
    )
    {
        this._outpostDestructionEngine = outpostDestructionEngine;
        this._demoFlowEngine           = demoFlowEngine;
    }

    [Inject]
    internal AudioVolumeSettings MatchTimerService
    {
        private get { return _matchTimerService; }
        set { _matchTimerService = value; }
    }

    [Inject]
    internal HealthTracker WeaponEvents
    {
        private get { return _weaponEvents; }
        set { _weaponEvents = value; }
    }

    [Inject]
    internal GameTimeSource ProgressEvents
    {
        private get { return _progressEvents; }
        set { _progressEvents = value; }
    }

    public void OnDependenciesInjected()
    {
        WeaponEvents.AddFractionListener(OnTeamScoreUpdate);
        ProgressEvents.ixd(OnTimeUpdate);
    }

    public void OnFrameworkDestroyed()
    {
        WeaponEvents.RemoveFractionListener(OnTeamScoreUpdate);
        ProgressEvents.ixe(OnTimeUpdate);
    }

    public void SetMusicManager(MusicManager value)
    {
        _musicManager = value;
        // When the master volume is zero, the music is not started and the outpost and demo
        // listeners are never registered.
        if ((MatchTimerService.LoadMasterVolume() > 0f))
        {
            _musicManager.StartMusic();
            _outpostDestructionEngine.AddAction(OnOutpostStateChanged);
            _demoFlowEngine.AddAction(OnDemoStateChanged);
        }
    }

    #endregion

    #region Private

    private void OnTimeUpdate(float currentDurationSeconds)
    {
        // Below 60 the end-game loop is chosen for good. The value is compared as the handler
        // receives it.
        if ((currentDurationSeconds < 60.0f))
        {
            // If base damage has already switched to the end-game loop, it is not switched again.
            if (!_matchEndused)
            {
                _musicManager.SwitchToEndGameLoop();
            }
            // Removing these listeners stops later base-health or outpost changes from switching
            // the music back out of the end-game loop. The demo-flow listener stays registered.
            WeaponEvents.RemoveFractionListener(OnTeamScoreUpdate);
            _outpostDestructionEngine.RemoveAction(OnOutpostStateChanged);
            ProgressEvents.ixe(OnTimeUpdate);
        }
    }

    private void OnTeamScoreUpdate(TargetType type, int owingTakId, float hull, float shields)
    {
        if ((type == TargetType.TeamBase))
        {
            // owingTakId indexes the two-element array, so only 0 and 1 are valid. Any other value
            // throws IndexOutOfRangeException.
            _healthTeamer[owingTakId] = hull;
            EvaluateMusic();
        }
    }

    private void EvaluateMusic()
    {
        // The two branches act as a latch. With {0.96, 0.2} the first branch switches to the
        // end-game loop. It then stays there until both values fall below 0.95, for example {0.5,
        // 0.2}, when the second branch restores the secondary loop if _secondaryLoop is set, or
        // the main loop otherwise.
        if (((_healthTeamer[0] >= BASE_DAMAGE_SEVERE) || (_healthTeamer[1] >= BASE_DAMAGE_SEVERE)) && !_matchEndused)
        {
            _matchEndused = true;
            _musicManager.SwitchToEndGameLoop();
        }
        else if (((_healthTeamer[0] < BASE_DAMAGE_SEVERE) && (_healthTeamer[1] < BASE_DAMAGE_SEVERE)) && _matchEndused)
        {
            _matchEndused = false;
            if (_secondaryLoop)
            {
                _musicManager.SwitchToSecondaryLoop();
            }
            else
            {
                _musicManager.SwitchToMainLoop();
            }
        }
    }

    private void OnDemoStateChanged(ref PlayerCubeSlotData newFlowState)
    {
        // Runs once: after the first Gameplay2 slot kind it unsubscribes itself.
        if ((newFlowState.slotKind == CapturePointEventType.Gameplay2))
        {
            _musicManager.SwitchToMainLoop();
            _demoFlowEngine.RemoveAction(OnDemoStateChanged);
        }
    }

    private void OnOutpostStateChanged(ref TileState outpostData)
    {
        // _secondaryLoop remembers the outpost state so EvaluateMusic can return to the right loop
        // after the end-game loop. While that loop is active, only the flag changes.
        switch (outpostData.Kind)
        {
            case AudioEventKind.FlagHeld0:
                _secondaryLoop = true;
                if (!_matchEndused)
                {
                    _musicManager.SwitchToSecondaryLoop();
                }
            break;
            case AudioEventKind.FlagHeld1:
            case AudioEventKind.FlagNeutral:
            // Any kind not listed here leaves both the flag and the music unchanged.
            case AudioEventKind.FlagHeld2:
                _secondaryLoop = false;
                if (!_matchEndused)
                {
                    _musicManager.SwitchToMainLoop();
                }
            break;
        }
    }

    #endregion

    #region Private Variables

    /// <summary>
    /// Compared with the stored hull values using &gt;= for each team.
    /// </summary>
    private const float BASE_DAMAGE_SEVERE = 0.95f;

    private AudioVolumeSettings _matchTimerService;
    private HealthTracker       _weaponEvents;
    private GameTimeSource      _progressEvents;
    private LocalObserver       _outpostDestructionEngine;
    private CubeChangeObserver  _demoFlowEngine;
    private MusicManager        _musicManager;
    private bool                _matchEndused;
    private bool                _secondaryLoop;
    /// <summary>
    /// Index 0 and index 1 hold the two teams' latest hull values. Both start at 0.
    /// </summary>
    private float[]             _healthTeamer = new float[2];

    #endregion
}
