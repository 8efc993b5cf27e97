/*
 * Drives the pause menu screen and reports fixed HUD settings for it: the pause-menu screen, the
 * editing layer, and Esc-only shortcuts. GetSyncState shows the widget, pauses and notifies shown
 * listeners, and IsOwner hides it again and unpauses. HandleButton routes the widget's quit,
 * confirm, cancel and resume buttons. The widget must be set through RegisterWidget or SetWidget
 * before those calls, which use it directly; only IsSynced checks it for null. Shown listeners
 * share one multicast delegate that starts as a no-op and is swapped with a compare-exchange loop.
 */
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

internal sealed class SessionServiceImpl : IHudState, GameContextRoot, Svelto.ES.Legacy.IComponent
{
    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.PauseMenu;
    }

    public TopBarStyle GetTopBarStyle()
    {
        // Build mode moves the top bar off screen; otherwise it keeps the default style.
        if (Navigator.IsBuildModeActive())
        {
            return TopBarStyle.OffScreen;
        }

        return TopBarStyle.Default;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsFirstHudVisible()
    {
        return true;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public void SetOwner(bool a)
    {
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.Editing;
    }

    public void SetWidget(PauseMenuWidgetMothership a)
    {
        _widget = a;
    }

    public void AddShownListener(System.Action a)
    {
        System.Action action = _onShown;
        System.Action action2;
        do
        {
            action2 = action;
            System.Action value = (System.Action)System.Delegate.Combine(action2, a);
            // The exchange succeeds only if _onShown still equals the value read; otherwise the
            // loop recombines with the newer delegate.
            action = System.Threading.Interlocked.CompareExchange(ref _onShown, value, action2);
        }
        while ((object)action != action2);
    }

    public void RemoveShownListener(System.Action a)
    {
        System.Action action = _onShown;
        System.Action action2;
        do
        {
            action2 = action;
            System.Action value = (System.Action)System.Delegate.Remove(action2, a);
            action = System.Threading.Interlocked.CompareExchange(ref _onShown, value, action2);
        }
        while ((object)action != action2);
    }

    public void RegisterWidget(IGuiWidget a)
    {
        // A widget of any other type becomes null through the as cast, and IsSynced then reports
        // false.
        SetWidget(a as PauseMenuWidgetMothership);
    }

    public ScreenResult GetSyncState()
    {
        int num;
        if (Navigator.IsBuildModeActive())
        {
            // The number is cast to the widget's MenuContext: 2 while build mode is active, 0
            // otherwise.
            num = 2;
        }
        else
        {
            num = 0;
        }

        PauseMenuWidgetMothership.MenuContext a = (PauseMenuWidgetMothership.MenuContext)num;
        // The widget is shown and the game paused before listeners run, so they see the paused
        // state.
        _widget.Show(a);
        FlagHandler.SetPaused(true);
        _onShown();
        return ScreenResult.Ok;
    }

    public bool IsOwner()
    {
        // IsOwner hides the widget and lifts the pause, and it always returns true.
        _widget.Hide();
        FlagHandler.SetPaused(false);
        return true;
    }

    public bool IsSynced()
    {
        // The cast to UnityEngine.Object uses Unity's equality, so a destroyed widget also counts
        // as null here and reads as not synced.
        if (_widget == (Object)null)
        {
            return false;
        }

        return _widget.IsActive();
    }

    private void ShowQuitDialog()
    {
        _widget.ShowConfirmQuitDialog(true);
    }

    private void QuitApplication()
    {
        Application.Quit();
    }

    private void ExecuteQuitCommand()
    {
        CommandFactory.Build<QuitBuildModeCommand>().Execute();
    }

    private void HideQuitDialog()
    {
        _widget.ShowConfirmQuitDialog(false);
    }

    public void HandleButton(ButtonType a)
    {
        // QuitGame asks for confirmation outside build mode, but inside build mode it runs the
        // quit-build-mode command at once.
        if (a == ButtonType.QuitGame)
        {
            if (!Navigator.IsBuildModeActive())
            {
                ShowQuitDialog();
            }
            else
            {
                ExecuteQuitCommand();
            }
        }

        // Confirm closes the whole application, while Cancel only hides the confirmation dialog.
        if (a == ButtonType.Confirm)
        {
            QuitApplication();
        }

        if (a == ButtonType.Cancel)
        {
            HideQuitDialog();
        }

        if (a == ButtonType.ResumeGame)
        {
            // ResumeGame leaves through the navigator, which hides the current screen.
            Navigator.HideCurrentScreen(true);
        }
    }

    [Inject]
    public FlagHandlerBase FlagHandler
    {
        private get
        {
            return _flagHandler;
        }
        set
        {
            _flagHandler = value;
        }
    }

    [Inject]
    public ScreenNavigator Navigator
    {
        private get
        {
            return _navigator;
        }
        set
        {
            _navigator = value;
        }
    }

    [Inject]
    internal ICommandFactory CommandFactory
    {
        private get
        {
            return _commandFactory;
        }
        set
        {
            _commandFactory = value;
        }
    }

    [Inject]
    internal WorldSwitchController WorldSwitch
    {
        private get
        {
            return _worldSwitch;
        }
        set
        {
            _worldSwitch = value;
        }
    }

    public SessionServiceImpl()
    {
        // _onShown starts as DoNothing so GetSyncState can call it before any listener is added.
        _onShown = DoNothing;
    }

    private static void DoNothing()
    {
    }

    private FlagHandlerBase _flagHandler;

    private ScreenNavigator _navigator;

    private ICommandFactory _commandFactory;

    private WorldSwitchController _worldSwitch;

    private System.Action _onShown;

    private PauseMenuWidgetMothership _widget;
}
