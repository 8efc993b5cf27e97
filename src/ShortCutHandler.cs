/*
 * Turns shortcut callbacks into screen changes, game mode selection and commands through the
 * ScreenNavigator, GameModeController and command factory. Most handlers act only on the play
 * screen and only when the shortcut mode allows switching. Mode starts ask the play screen's
 * EnterPlanetController whether the mode is available, set a GameModeKey and show the battle
 * countdown. The edit-mode and debug-output handlers instead require the garage with all
 * shortcuts, or active build mode with build shortcuts. They then send a MatchOptions message
 * through a built command.
 */
using Fabric;
using Svelto.Command;

class ShortCutHandler:
    NeutralAxisInput,
    PositiveAxisInput,
    FourAxisInput,
    SecondAxisInput,
    TwoAxisInput,
    ThreeAxisInput,
    FallbackAxisInput,
    PrimaryAxisInput,
    ICharacterInputListener,
    Svelto.ES.Legacy.IComponent
{
    public ShortCutHandler(ICommandFactory commandFactory, ScreenNavigator gui, GameModeAvailabilityChecker availabilityChecker, CpuLimitAvailabilityCheck cpuLimitCheck, GameModeController matchController)
    {
        _commandFactory = commandFactory;
        _gui=gui; 
        _matchController = matchController;
    }

    /// <summary>
    /// Switching is allowed in the all, GUI-only and build shortcut modes; any other mode blocks
    /// it.
    /// </summary>
    bool IsSwitchingActivated()
    {
        return _gui.GetShortCutMode() == ShortCutMode.AllShortCuts ||
               _gui.GetShortCutMode() == ShortCutMode.OnlyGUINoSwitching ||
               _gui.GetShortCutMode() == ShortCutMode.BuildShortCuts;
    }
    
    /// <summary>
    /// Opens the test screen only when the main screen is current.
    /// </summary>
    public void OnDebugStatistics()
    {
        if (_gui.IsMainScreenCurrent() && IsSwitchingActivated())
        {
            _gui.ShowScreen(GuiScreens.TestMode);
        }
    }

    bool IsGamemodePlayScreen()
    {
        return _gui.GetCurrentScreen() == GuiScreens.PlayScreen;
    }

    public void OnSinglePlayerRequested()
    {
        if (IsGamemodePlayScreen() && IsSwitchingActivated())
            _commandFactory.Build<SinglePlayerStartCommand>().Execute();
    }

    /// <summary>
    /// The play screen's availability is asked only while the play screen is current.
    /// </summary>
    public void OnResultsStatistics()
    {
        var activeGamemodeSelection = _gui.GetScreen(GuiScreens.PlayScreen) as
            EnterPlanetController;

        if (IsGamemodePlayScreen() && IsSwitchingActivated() && activeGamemodeSelection.IsModeAvailable(GameModeType.Normal))
        {
            // The three false flags set this apart from OnNormalGamemodeSecondaryRequest, which
            // passes true as the second argument.
            _matchController.SetMode(new GameModeKey(GameModeType.Normal, false, false, false));
            _gui.ShowScreen(GuiScreens.BattleCountdown);
        }
    }

    public void OnNormalGamemodeSecondaryRequest()
    {
        var activeGamemodeSelection = _gui.GetScreen(GuiScreens.PlayScreen) as
            EnterPlanetController;

        if (IsGamemodePlayScreen() && IsSwitchingActivated() && activeGamemodeSelection.IsModeAvailable(GameModeType.Normal))
        {
            _matchController.SetMode(new GameModeKey(GameModeType.Normal, true, false, false));
            _gui.ShowScreen(GuiScreens.BattleCountdown);
        }
    }

    /// <summary>
    /// The play screen is fetched and queried only after the screen and mode checks have passed.
    /// </summary>
    public void OnTeamDeathmatchStarted()
    {
        if (IsGamemodePlayScreen() && IsSwitchingActivated())
        {
            var activeGamemodeSelection = _gui.GetScreen(GuiScreens.PlayScreen) as
                EnterPlanetController;

            if (activeGamemodeSelection.IsModeAvailable(GameModeType.TeamDeathmatch))
            {
                _matchController.SetMode(new GameModeKey(GameModeType.TeamDeathmatch, false, false, false));
                _gui.ShowScreen(GuiScreens.BattleCountdown);
            }
        }
    }

    /// <summary>
    /// Availability is checked first, then the garage screen, then the all-shortcuts mode. Only
    /// when all three hold is an ApplyActionCommand built and run.
    /// </summary>
    public void OnEditModeRequested()
    {
        var activeGamemodeSelection = _gui.GetScreen(GuiScreens.PlayScreen) as
            EnterPlanetController;
        if (activeGamemodeSelection.IsModeAvailable(GameModeType.EditMode) && _gui.GetCurrentScreen() == GuiScreens.Garage && _gui.GetShortCutMode() == ShortCutMode.AllShortCuts)
        {
            var msg =
                new MatchOptions(
                    StringLookup.Lookup(1458756879), true);
            _commandFactory.Build<ApplyActionCommand>().Inject(msg).Execute();
        }
    }

    /// <summary>
    /// Does not use IsSwitchingActivated; it requires build mode to be active and the shortcut mode
    /// to be exactly BuildShortCuts.
    /// </summary>
    public void OnInMatchDebugOutput()
    {
        if (_gui.IsBuildModeActive() && _gui.GetShortCutMode() == ShortCutMode.BuildShortCuts)
        {
            var msg = new MatchOptions(
                StringLookup.Lookup(1458763058), true);
            _commandFactory.Build<ProcessCommand>().Inject(msg).Execute();
        }
    }

    public void OnTDMGamemodeRequest()
    {
        if (IsGamemodePlayScreen() && IsSwitchingActivated())
            _commandFactory.Build<BrawlEntryCommand>().Execute();
    }

    ScreenNavigator _gui;

    private readonly ICommandFactory _commandFactory;
    private readonly GameModeController _matchController;
}
