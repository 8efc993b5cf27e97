/// <summary>
/// HUD state for the play screen that drives a dialogue listing which game modes the player can
/// enter. The container injects the dependencies through properties, and `OnDependenciesInjected`
/// then hooks cube-type changes so availability is refreshed while the dialogue is active.
/// `LoadGameModesRoutine` is a coroutine that waits on two id requests and a curve load, then
/// builds the `CountdownState` that both availability checkers read. It should finish before
/// `RefreshModeAvailability` or `IsModeAvailable` rely on `modeState`. `SetDialogue` must come
/// before `GetSyncState`, `IsOwner` or `RefreshModeAvailability`, because those dereference the
/// dialogue without a null check.
/// </summary>
internal sealed class EnterPlanetController : IHudState, Svelto.IoC.IInitialize, Svelto.ES.Legacy.IComponent
{
    GameModeAvailabilityChecker gameModeRules;
    CpuLimitAvailabilityCheck teamModeRules;
    Svelto.ServiceLayer.IServiceRequestFactory serviceRequests;
    ScreenNavigator navigator;
    LoadingScreenController loadingOverlay;
    /// <summary>
    /// The setter is public so the container can fill it, but the class reads the backing field
    /// directly rather than this getter.
    /// </summary>
    [Svelto.IoC.Inject]
    public GameModeAvailabilityChecker GameModeRules
    {
        private get
        {
            return this.gameModeRules;
        }

        set
        {
            this.gameModeRules = value;
        }
    }

    [Svelto.IoC.Inject]
    public CpuLimitAvailabilityCheck TeamModeRules
    {
        private get
        {
            return this.teamModeRules;
        }

        set
        {
            this.teamModeRules = value;
        }
    }

    [Svelto.IoC.Inject]
    public Svelto.ServiceLayer.IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return this.serviceRequests;
        }

        set
        {
            this.serviceRequests = value;
        }
    }

    [Svelto.IoC.Inject]
    public ScreenNavigator Navigator
    {
        private get
        {
            return this.navigator;
        }

        set
        {
            this.navigator = value;
        }
    }

    [Svelto.IoC.Inject]
    public LoadingScreenController LoadingOverlay
    {
        private get
        {
            return this.loadingOverlay;
        }

        set
        {
            this.loadingOverlay = value;
        }
    }

    CubeTypeEvents cubeTypeEvents;
    /// <summary>
    /// The property is private yet still marked for injection; `OnDependenciesInjected` reads the
    /// field, so it needs the container to have set this property first.
    /// </summary>
    [Svelto.IoC.Inject]
    CubeTypeEvents CubeEvents
    {
        get
        {
            return this.cubeTypeEvents;
        }

        set
        {
            this.cubeTypeEvents = value;
        }
    }

    GarageMediator accountInfo;
    [Svelto.IoC.Inject]
    public GarageMediator AccountInfo
    {
        private get
        {
            return this.accountInfo;
        }

        set
        {
            this.accountInfo = value;
        }
    }

    /// <summary>
    /// Stays at its default until `LoadGameModesRoutine` completes, and every availability query
    /// passes it to the checkers.
    /// </summary>
    CountdownState modeState;
    Mothership.EnterPlanetDialogue dialogue;
    /// <summary>
    /// Multicast delegate that starts as `DoNothing`, so it is never null and `GetSyncState` can
    /// invoke it without a check.
    /// </summary>
    System.Action dismissHandlers;

    public EnterPlanetController()
    {
        this.dismissHandlers = new System.Action(DoNothing);
    }

    /// <summary>
    /// Lock-free append: it builds the combined delegate from the value it read, and
    /// `CompareExchange` stores that only if the field still holds the same value. Otherwise the
    /// newer value comes back and the loop retries with it.
    /// </summary>
    public void AddDismissHandler(System.Action a)
    {
        System.Action action = this.dismissHandlers;
        System.Action action2;
        do
        {
            action2 = action;
            action = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.dismissHandlers, (System.Action)System.Delegate.Combine(action2, a), action);
        }
        while (action != action2);
    }

    /// <summary>
    /// Same retry pattern as `AddDismissHandler`; `Delegate.Remove` returns the source unchanged
    /// when the handler is not in the list.
    /// </summary>
    public void RemoveDismissHandler(System.Action a)
    {
        System.Action action = this.dismissHandlers;
        System.Action action2;
        do
        {
            action2 = action;
            action = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.dismissHandlers, (System.Action)System.Delegate.Remove(action2, a), action);
        }
        while (action != action2);
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.PlayScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.AllShortCuts;
    }

    public bool IsFirstHudVisible()
    {
        return true;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.FullScreen;
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    public void OnDependenciesInjected()
    {
        this.cubeTypeEvents.icl(new System.Action<uint>(this.OnCubeTypeChanged));
    }

    /// <summary>
    /// Cube changes that arrive while the dialogue is unset or inactive are ignored, so a hidden
    /// dialogue is not updated.
    /// </summary>
    void OnCubeTypeChanged(uint a)
    {
        if (this.IsSynced())
        {
            this.RefreshModeAvailability();
        }
    }

    public void SetDialogue(Mothership.EnterPlanetDialogue a)
    {
        this.dialogue = a;
    }

    public void SetOwner(bool a)
    {
    }

    public bool IsSynced()
    {
        return !(this.dialogue == null) && this.dialogue.IsActive();
    }

    /// <summary>
    /// Each mode maps to its own rule: `Normal` uses the game-mode checker, `TeamDeathmatch` uses
    /// the CPU-limit checker, and `EditMode` uses the account lock. Any other mode returns false.
    /// Example: with a locked account, `EditMode` yields `LockedForReadOnlyRobots`, which is not
    /// `Enabled`, so the result is false.
    /// </summary>
    public bool IsModeAvailable(GameModeType a)
    {
        switch (a)
        {
            case GameModeType.Normal:
            return this.gameModeRules.GetAvailability(this.modeState) == GameModeAvailabilityState.Enabled;
            case GameModeType.TeamDeathmatch:
            return this.teamModeRules.GetGameModeAvailability(this.modeState) == GameModeAvailabilityState.Enabled;
            case GameModeType.EditMode:
            return this.GetEditModeAvailability() == GameModeAvailabilityState.Enabled;
        }

        return false;
    }

    /// <summary>
    /// The normal and team states are first set to placeholders, and `RefreshModeAvailability` then
    /// overwrites them with real values after the dismiss handlers run. Custom games keep
    /// `Enabled`, because the refresh never touches them.
    /// </summary>
    public ScreenResult GetSyncState()
    {
        this.dialogue.Show();
        this.dialogue.SetNormalModeAvailability(GameModeAvailabilityState.PlayerLevelTooLow);
        this.dialogue.SetTeamDeathMatchAvailability(GameModeAvailabilityState.PlayerLevelTooLow);
        this.dialogue.SetCustomGamesAvailability(GameModeAvailabilityState.Enabled);
        this.dismissHandlers();
        this.RefreshModeAvailability();
        return ScreenResult.Done;
    }

    public System.Collections.IEnumerator LoadGameModesRoutine()
    {
        // Each `TaskWaitSequence` below also gets callbacks that show and hide this same overlay.
        // The requests run one after another because each `yield` waits for the previous wait to
        // end.
        this.loadingOverlay.Show(StringLookup.Lookup(1458754570), false);
        int modeType = 0;
        IPhotonRequest6 normalModeRequest = this.serviceRequests.Create<IPhotonRequest6>();
        TaskService<uint[]> normalModeTask = new TaskService<uint[]>(normalModeRequest);
        yield return new TaskWaitSequence(normalModeTask, () => this.loadingOverlay.Show(StringLookup.Lookup(1458754570), false), () => this.loadingOverlay.Hide(StringLookup.Lookup(1458754570))).GetEnumerator();

        BattleIdsServiceRequest teamModeRequest = this.serviceRequests.Create<BattleIdsServiceRequest>();
        TaskService<uint[]> teamModeTask = new TaskService<uint[]>(teamModeRequest);
        yield return new TaskWaitSequence(teamModeTask, () => this.loadingOverlay.Show(StringLookup.Lookup(1458754570), false), () => this.loadingOverlay.Hide(StringLookup.Lookup(1458754570))).GetEnumerator();

        bool isLoaded = false;
        // The success callback records the loaded id as the mode type; the failure callback leaves
        // `isLoaded` false.
        yield return CurveSampler.LoadCurveRoutine(this.serviceRequests, (TimedId mode) =>
        {
            modeType = (int)mode.Id;
            isLoaded = true;
        }, () =>
        {
            isLoaded = false;
        });

        // If any of the three loads failed, an error dialog is raised whose button quits the
        // application.
        if (!teamModeTask.succeeded || !isLoaded || !normalModeTask.succeeded)
        {
            string title = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754674));
            string message = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754648));
            string button1 = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550));
            DialogOptions infodialog = new DialogOptions(title, message, button1, QuitApplication);
            ErrorReporter.pdg(infodialog, null, true);
        }

        // The first id from the normal-mode list is combined with the loaded mode type to form
        // `modeState`.
        uint[] modeIds = normalModeTask.result;
        uint modeId = modeIds[0];
        this.modeState = new CountdownState(modeType, modeId);
        this.loadingOverlay.Hide(StringLookup.Lookup(1458754570));
    }

    /// <summary>
    /// Hides the dialogue as a side effect and always answers true.
    /// </summary>
    public bool IsOwner()
    {
        this.dialogue.Hide();
        return true;
    }

    /// <summary>
    /// Normal and ranked both take the game-mode checker's result; team deathmatch uses the
    /// CPU-limit checker.
    /// </summary>
    internal void RefreshModeAvailability()
    {
        this.dialogue.SetNormalModeAvailability(this.gameModeRules.GetAvailability(this.modeState));
        this.dialogue.SetRankedModeAvailability(this.gameModeRules.GetAvailability(this.modeState));
        this.dialogue.SetTeamDeathMatchAvailability(this.teamModeRules.GetGameModeAvailability(this.modeState));
    }

    GameModeAvailabilityState GetEditModeAvailability()
    {
        if (this.accountInfo.IsLocked() == true)
            return GameModeAvailabilityState.LockedForReadOnlyRobots;
        else
            return GameModeAvailabilityState.Enabled;
    }

    /// <summary>
    /// Only a boxed `ButtonType` is handled, and only `Cancel` acts, hiding the current screen;
    /// other buttons and argument types are ignored.
    /// </summary>
    internal void OnButtonClicked(object a)
    {
        if (a.GetType() == typeof(ButtonType))
        {
            ButtonType bt = ((ButtonType)a);
            switch (bt)
            {
                case ButtonType.Cancel:
                this.navigator.HideCurrentScreen(true);
                return;
            }
        }
    }

    static void DoNothing()
    {
    }

    static void QuitApplication()
    {
        UnityEngine.Application.Quit();
    }
}
