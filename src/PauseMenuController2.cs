/// <summary>
/// Drives the pause menu screen: it reports how the HUD and top bar should look, shows the menu
/// with the game paused, hides it with the game unpaused, and turns menu buttons into actions.
/// GetSyncState is the show path: it picks the menu context from build mode, pauses, and fires the
/// shown handlers. IsOwner is the hide path. The view arrives through RegisterWidget or SetView and
/// must be set before either path runs; until then IsSynced reports false. The quit button shows a
/// confirm dialog outside build mode but leaves the match inside it.
/// </summary>
internal sealed class PauseMenuController2 : IHudState, GameContextRoot, Svelto.ES.Legacy.IComponent {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    FlagHandlerBase pauseService;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    ScreenNavigator gameSession;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    Svelto.Command.ICommandFactory commandFactory;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    System.Action onShown;

    PauseMenuWidgetMothership view;

    private static System.Action emptyShownHandler;

    public PauseMenuController2() {
        // onShown starts as one shared no-op delegate. Only added handlers are ever removed, so it
        // stays non-null and GetSyncState can invoke it without a check.
        if (emptyShownHandler == null) {
            emptyShownHandler = () => {
            };
        }
        onShown = emptyShownHandler;
    }

    [Svelto.IoC.InjectAttribute]
    public FlagHandlerBase PauseService {
        private get {
            return this.pauseService;
        }

        set {
            this.pauseService = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    public ScreenNavigator GameSession {
        private get {
            return this.gameSession;
        }

        set {
            this.gameSession = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal Svelto.Command.ICommandFactory CommandFactory {
        private get {
            return this.commandFactory;
        }

        set {
            this.commandFactory = value;
        }
    }

    [System.Runtime.CompilerServices.SpecialName]
    public GuiScreens GetGuiScreen() {
        return GuiScreens.PauseMenu;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public TopBarStyle GetTopBarStyle() {
        // Build mode pushes the top bar off screen; otherwise the default style is used.
        if (this.gameSession.IsBuildModeActive()) {
            return TopBarStyle.OffScreen;
        }
        return TopBarStyle.Default;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ShortCutMode GetShortCutMode() {
        return ShortCutMode.OnlyEsc;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsFirstHudVisible() {
        return true;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsSecondHudVisible() {
        return false;
    }

    public void SetOwner(bool a) {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public bool IsThirdHudVisible() {
        return false;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public ScreenLayer GetScreenLayer() {
        return ScreenLayer.Overlay;
    }

    public void SetView(PauseMenuWidgetMothership a) {
        this.view = a;
    }

    public void AddShownHandler(System.Action a) {
        // Lock-free add: Combine is retried until no other thread has swapped onShown between the
        // read and the exchange, so concurrent adds are not lost.
        System.Action b = this.onShown;
        System.Action c;
        do {
            c = b;
            b = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onShown, (System.Action)(System.Delegate.Combine(c, a)), b);
        } while ((object)b != (object)c);
    }

    public void RemoveShownHandler(System.Action a) {
        // Same retry loop as AddShownHandler but with Remove; removing a handler that was never
        // added leaves the list unchanged.
        System.Action b = this.onShown;
        System.Action c;
        do {
            c = b;
            b = System.Threading.Interlocked.CompareExchange<System.Action>(ref this.onShown, (System.Action)(System.Delegate.Remove(c, a)), b);
        } while ((object)b != (object)c);
    }

    public void RegisterWidget(IGuiWidget a) {
        // A widget of any other type sets the view to null, and IsSynced then returns false.
        this.SetView(a as PauseMenuWidgetMothership);
    }

    public ScreenResult GetSyncState() {
        PauseMenuWidgetMothership.MenuContext a = this.gameSession.IsBuildModeActive() ? PauseMenuWidgetMothership.MenuContext.Mothership : PauseMenuWidgetMothership.MenuContext.InWarehouse;
        this.view.Show(a);
        // Handlers run only after SetPaused(true) has returned.
        this.pauseService.SetPaused(true);
        this.onShown.Invoke();
        return ScreenResult.None;
    }

    public bool IsOwner() {
        // Hides the menu and unpauses each time it is called, and always reports true.
        this.view.Hide();
        this.pauseService.SetPaused(false);
        return true;
    }

    public bool IsSynced() {
        if (this.view == null) {
            return false;
        }
        return this.view.IsActive();
    }

    private void ShowQuitDialog() {
        this.view.ShowConfirmQuitDialog(true);
    }

    private void QuitApplication() {
        UnityEngine.Application.Quit();
    }

    private void LeaveBattle() {
        MatchOptions a = new MatchOptions(StringLookup.Lookup(1458763058), false);
        this.commandFactory.Build<ProcessCommand>().Inject(a).Execute();
    }

    private void HideQuitDialog() {
        this.view.ShowConfirmQuitDialog(false);
    }

    /// <summary>
    /// Each button is checked on its own rather than in an else chain. Confirm quits the
    /// application outright, Cancel only closes the dialog, and ResumeGame asks the navigator to
    /// hide the current screen.
    /// </summary>
    public void HandleButton(ButtonType a) {
        if (a == ButtonType.QuitGame) {
            if (!this.gameSession.IsBuildModeActive()) {
                this.ShowQuitDialog();
            }
            else {
                this.LeaveBattle();
            }
        }
        if (a == ButtonType.Confirm) {
            this.QuitApplication();
        }
        if (a == ButtonType.Cancel) {
            this.HideQuitDialog();
        }
        if (a == ButtonType.ResumeGame) {
            this.gameSession.HideCurrentScreen(true);
        }
    }
}
