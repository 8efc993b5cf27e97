using System;

/// <summary>
/// Extends GuiScreenService; remove listeners with the same delegate instance that was added.
/// </summary>
internal interface ScreenNavigator : GuiScreenService
{
    void AddScreenOpened(Action<GuiScreens> listener);
    void RemoveScreenOpened(Action<GuiScreens> listener);
    void ToggleScreen(GuiScreens screen);
    void TogglePauseMenu();
    void ShowLastScreen();
    void RegisterScreens(IHudState[] screens);
    bool IsGarageActive();

    void AddScreenListener(Action<GuiScreens> listener) { AddScreenOpened(listener); }
    void RemoveScreenListener(Action<GuiScreens> listener) { RemoveScreenOpened(listener); }
    string GetCurrentScreenName();
    bool IsTransitioning();
    bool IsAnyScreenOpen();
    bool IsScreenOpen(GuiScreens screen);
    void CloseAll();
}
