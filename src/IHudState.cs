/// <summary>
/// A legacy component exposing read-only HUD state (screen, top bar style, shortcut mode, three
/// visibility flags, layer and sync result); only the owner flag can be set.
/// </summary>
interface IHudState : Svelto.ES.Legacy.IComponent
{
    GuiScreens GetGuiScreen();
    TopBarStyle GetTopBarStyle();
    ShortCutMode GetShortCutMode();
    bool IsFirstHudVisible();
    bool IsSecondHudVisible();
    bool IsThirdHudVisible();
    ScreenLayer GetScreenLayer();
    ScreenResult GetSyncState();
    bool IsOwner();
    void SetOwner(bool isOwner);
    bool IsSynced();
}
