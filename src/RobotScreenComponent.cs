/*
 * Describes the prebuilt robot screen to the HUD system with fixed answers for screen id, top-bar
 * style, shortcut mode, layer and HUD visibility, where only the second HUD shows. The injected
 * PrebuiltRobotPanel is the only state. GetSyncState shows the panel and returns Target, IsOwner
 * hides it and returns true, and IsSynced reports its visibility, so IsSynced depends on which of
 * the two was called last.
 */
using System.Diagnostics;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class RobotScreenComponent : IHudState, IComponent
{
    [Inject]
    private PrebuiltRobotPanel RobotPanel
    {
        get
        {
            PrebuiltRobotPanel panel = _robotPanel;
            return panel;
        }
        set
        {
            _robotPanel = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private PrebuiltRobotPanel _robotPanel;

    public RobotScreenComponent()
    {
    }

    public GuiScreens GetGuiScreen()
    {
        return GuiScreens.PrebuiltRobotScreen;
    }

    public TopBarStyle GetTopBarStyle()
    {
        return TopBarStyle.FullScreenInterface;
    }

    public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.OnlyEsc;
    }

    public bool IsFirstHudVisible()
    {
        return false;
    }

    public bool IsSecondHudVisible()
    {
        return true;
    }

    public bool IsThirdHudVisible()
    {
        return false;
    }

    public ScreenLayer GetScreenLayer()
    {
        return ScreenLayer.Square;
    }

    public ScreenResult GetSyncState()
    {
        RobotPanel.SetVisible(true);
        return ScreenResult.Target;
    }

    public bool IsOwner()
    {
        RobotPanel.SetVisible(false);
        return true;
    }

    public void SetOwner(bool interactive)
    {
    }

    public bool IsSynced()
    {
        return RobotPanel.IsVisible();
    }
}
