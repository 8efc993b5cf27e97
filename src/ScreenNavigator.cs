/*
 * GuiScreenService extension that toggles screens and the pause menu, reopens the last screen and
 * closes all screens. It reports open, garage and transition state and notifies screen listeners.
 */
using System;

internal interface ScreenNavigator : GuiScreenService
{
    void AddScreenListener(Action<GuiScreens> listener);
    void RemoveScreenListener(Action<GuiScreens> listener);
    void ToggleScreen(GuiScreens screen);
    void TogglePauseMenu();
    void ShowLastScreen();
    bool IsGarageActive();
    string GetCurrentScreenName();
    bool IsTransitioning();
    bool IsAnyScreenOpen();
    bool IsScreenOpen(GuiScreens screen);
    void CloseAll();
}
