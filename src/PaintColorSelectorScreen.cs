/*
 * HUD state for the paint color selector. It turns the injected paint tool on when GetSyncState
 * runs and off when IsOwner runs, and IsSynced reports that flag back. It always shows the first
 * HUD only and picks top bar and shortcut modes from whether build mode is active.
 */
using UnityEngine;

using Svelto.IoC;

using Svelto.ES.Legacy;

using UnityEngine.EventSystems;


internal sealed class PaintColorSelectorScreen : IHudState, IComponent
{
    /// <summary>
    /// The dependency container sets these injected properties; the private getters keep them
    /// readable only inside this class.
    /// </summary>
    [Inject]
    public ScreenNavigator Navigation
    {
        private get; set;
    }

    [Inject]
    public PaintToolPresenter PaintTool
    {
        private get; set;
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.PaintColorSelector;
    }

    public TopBarStyle GetTopBarStyle()
    {
        // The top bar and shortcut mode both switch on whether build mode is active.
        return Navigation.IsBuildModeActive() ? TopBarStyle.BuildMode : TopBarStyle.Default;
    }

    public ShortCutMode GetShortCutMode()
    {
        return Navigation.IsBuildModeActive() ? ShortCutMode.BuildShortCuts : ShortCutMode.AllShortCuts;
    }

    public bool IsFirstHudVisible()
    {
        return true;
    }

    public bool IsSecondHudVisible()
    {
        return false;
    }

    public void SetOwner(bool visible) {}

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.None;
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    public ScreenResult GetSyncState()
    {
        PaintTool.SetPaintActive(true);
        return ScreenResult.HANDLED;
    }

    public bool IsOwner()
    {
        PaintTool.SetPaintActive(false);
        return true;
    }

    public bool IsSynced()
    {
        // This returns false until injection has supplied the paint tool.
        if (PaintTool == null)
        {
            return false;
        }
        return PaintTool.IsPaintActive();
    }

    public void OpenBuildMode()
    {
        Navigation.ShowScreen(GuiScreens.BuildMode);
    }
}
