using System;

/// <summary>
/// Extends GuiScreenService; remove listeners with the same delegate instance that was added.
/// The navigator's own queries and commands are read off the screen service and the screen
/// manager's members, under the names their callers use.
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
    string GetCurrentScreenName() { return GetCurrentScreen().ToString(); }
    /// <summary>
    /// Screens change at once, so no change is ever under way.
    /// </summary>
    bool IsTransitioning() { return false; }
    bool IsAnyScreenOpen() { return !IsMainScreenCurrent(); }
    bool IsScreenOpen(GuiScreens screen) { return GetScreen(screen).IsSynced(); }
    void CloseAll() { HideCurrentScreen(true); }

    void ShowGuiScreens(GuiScreens screen) { ShowScreen(screen); }
    void EnterShortCutMode(ShortCutMode mode) { SetShortCutMode(mode); }
    void HandleEscape() { TogglePauseMenu(); }
    void ClosePauseScreen(bool hideTopBar) { HideCurrentScreen(hideTopBar); }
    /// <summary>
    /// A test run starts from the garage.
    /// </summary>
    bool IsTestModeAvailable() { return IsGarageActive(); }
    void SetNavigationEnabled(bool enabled) { SetShortCutsDisabled(!enabled); }
    bool __n033d6eb8652acce258a64560() { return IsBuildModeActive(); }
    void __n6b952578214ec0113cbe4430(IClanScreenController screenLock) { AddScreenLock(screenLock); }
    void __n534548c16a5f3311ca840e83(IClanScreenController screenLock) { RemoveScreenLock(screenLock); }
    void __n39762e8efbb6aa772052d05e(GuiScreens screen) { ShowScreen(screen); }
    void XSwitchToScreen(GuiScreens screen) { ShowScreen(screen); }
    void TransitionTo(GuiScreens screen) { ShowScreen(screen); }
    void PopAndPush(GuiScreens screen) { ShowScreen(screen); }
    void PopCurrentScreen() { HideCurrentScreen(true); }
    void __n6051fa0138544d56c73729c1(IHudState screen) { RegisterScreens(new IHudState[] { screen }); }
    void Subscribe(Action listener) { AddScreenChanged(listener); }
    void UnSubscribe(Action listener) { RemoveScreenChanged(listener); }
    void RemoveScreenChangedListener(Action listener) { RemoveScreenChanged(listener); }
    void BlockShortCutsWithMode(ShortCutMode mode) { SetShortCutMode(mode); }
    void SetInteractable(bool interactable) { SetShortCutsDisabled(!interactable); }
    /// <summary>
    /// Once the start is done, the main screen that the world switch chose is shown.
    /// </summary>
    void OnStartupComplete() { ShowLastScreen(); }
    /// <summary>
    /// Screens that look different in build mode ask for it under these names.
    /// </summary>
    bool IsAlternateMode() { return IsBuildModeActive(); }
    bool IsPowerupGooCollected() { return IsBuildModeActive(); }
    /// <summary>
    /// The hub's two worlds: build mode, which the pause menu leaves for the garage, and the garage.
    /// </summary>
    bool IsInBattle() { return IsBuildModeActive(); }
    bool IsInMothership() { return !IsInBattle(); }
}
