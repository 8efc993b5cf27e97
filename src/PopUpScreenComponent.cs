/*
 * Describes the generic pop-up as a HUD state, with fixed answers: top bar off screen, no keyboard
 * shortcuts, only the first HUD visible, and the default layer. The injected presenter is shown
 * through GetSyncState, hidden through IsOwner and checked through IsSynced.
 */
using System.Diagnostics;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class PopUpScreenComponent : IHudState, IComponent
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ScreenNavigator screenStateHandler;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private ReviewRequestPresenter screenActions;

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.GenericPopUp;
    }

    [Inject]
    public ScreenNavigator ScreenStateHandler
    {
        private get
        {
            return screenStateHandler;
        }
        set
        {
            screenStateHandler = value;
        }
    }

    [Inject]
    public ReviewRequestPresenter ScreenActions
    {
        private get
        {
            return screenActions;
        }
        set
        {
            screenActions = value;
        }
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.OffScreen;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.NoKeyboardInputAllowed;
    }

    public bool IsFirstHudVisible()
    {
        return true;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public void SetOwner(bool visible)
    {
    }

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.Default;
    }

    bool IHudState.IsThirdHudVisible()
    {
        return false;
    }

    public ScreenResult GetSyncState()
    {
        // Showing the presenter is a side effect of this query, so each call shows it again; the
        // result is always None.
        ScreenActions.Show();
        return ScreenResult.None;
    }

    public bool IsOwner()
    {
        // Hides the presenter as a side effect and always reports true.
        ScreenActions.Hide();
        return true;
    }

    public bool IsSynced()
    {
        // Covers the case where injection has not yet set the presenter, which reports not
        // visible.
        if (ScreenActions == null)
        {
            return false;
        }
        return ScreenActions.IsVisible();
    }
}
