using System;

/// <summary>
/// Extends GuiScreenService; remove listeners with the same delegate instance that was added.
/// </summary>
internal interface ScreenNavigator : GuiScreenService
{
    void AddScreenListener(Action<GuiScreens> listener);
    void RemoveScreenListener(Action<GuiScreens> listener);
    string GetCurrentScreenName();
    bool IsTransitioning();
    bool IsAnyScreenOpen();
    bool IsScreenOpen(GuiScreens screen);
    void CloseAll();
    void ToggleScreen(GuiScreens screen);

    void ShowGuiScreens(GuiScreens screen) { ShowScreen(screen); }
    void EnterShortCutMode(ShortCutMode mode) { SetShortCutMode(mode); }
    void PopCurrentScreen() { HideCurrentScreen(); }
    void PopAndPush(GuiScreens screen) { HideCurrentScreen(); ShowScreen(screen); }
}
