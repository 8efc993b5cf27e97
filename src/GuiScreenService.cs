using System;

/// <summary>
/// The screen navigation of a world as its presenters see it: which screen is open, the keyboard
/// shortcut mode, screen-changed listeners and the locks that escape undoes first. Callers reach
/// the same operations under several names; those forward to the members that the screen
/// managers implement.
/// </summary>
internal interface GuiScreenService
{
	void ShowScreen(GuiScreens screen);

	/// <summary>
	/// The screens of the world, each under the GuiScreens value that it reports.
	/// </summary>
	void RegisterScreens(IHudState[] screens);

	void HideCurrentScreen(bool hideTopBar = true);

	GuiScreens GetCurrentScreen();

	IHudState GetScreen(GuiScreens screen);

	void HideScreen(GuiScreens screen);

	void SetShortCutMode(ShortCutMode mode);

	ShortCutMode GetShortCutMode();

	/// <summary>
	/// Gives back the shortcut mode of the current screen, after a pop-up changed it.
	/// </summary>
	void ApplyCurrentShortCutMode();

	void SetShortCutsDisabled(bool disabled);

	bool AreShortCutsDisabled();

	void AddScreenChanged(Action listener);

	void RemoveScreenChanged(Action listener);

	bool IsMainScreenCurrent();

	bool IsBuildModeActive();

	bool IsCursorLocked();

	void AddScreenLock(IClanScreenController screenLock);

	void RemoveScreenLock(IClanScreenController screenLock);

	void __n2c9b6c375fdb09fb73751a33(GuiScreens screen) { ShowScreen(screen); }

	void PushScreen(GuiScreens screen) { ShowScreen(screen); }

	void NavigateToScreen(GuiScreens screen) { ShowScreen(screen); }

	void __n39762e8efbb6aa772052d05e(GuiScreens screen) { ShowScreen(screen); }

	void Push(GuiScreens screen) { ShowScreen(screen); }

	void Pop(GuiScreens screen) { HideScreen(screen); }

	void __n69a1dda628da99d38af8633e(GuiScreens screen) { HideScreen(screen); }

	void __n3e813ba93c2f5ffb8619e069(bool hideTopBar) { HideCurrentScreen(hideTopBar); }

	void CloseCurrentScreen(bool hideTopBar) { HideCurrentScreen(hideTopBar); }

	GuiScreens __n9a309a80ad8db20cc9950c6e() { return GetCurrentScreen(); }

	GuiScreens GetTopmostScreen() { return GetCurrentScreen(); }

	void __neb99ce5c4da13b5e464c77bd(ShortCutMode mode) { SetShortCutMode(mode); }

	void SetShortcutMode(ShortCutMode mode) { SetShortCutMode(mode); }

	void AddPopUp(ShortCutMode mode) { SetShortCutMode(mode); }

	void BlockShortCutsWithMode(ShortCutMode mode) { SetShortCutMode(mode); }

	ShortCutMode __na5f0389159e52db965a19381() { return GetShortCutMode(); }

	ShortCutMode GetShortcutMode() { return GetShortCutMode(); }

	void __n3c42c026b92e6dc2b2d4c033() { ApplyCurrentShortCutMode(); }

	void RemovePopUp() { ApplyCurrentShortCutMode(); }

	void SetInputBlocked(bool blocked) { SetShortCutsDisabled(blocked); }

	void SetShortcutsEnabled(bool enabled) { SetShortCutsDisabled(!enabled); }

	bool __n2bd9ff664245206ad964a6ca() { return AreShortCutsDisabled(); }

	void __n4f9711ae67c2daff5d2dc7dd(Action listener) { AddScreenChanged(listener); }

	void RegisterScreenChangedListener(Action listener) { AddScreenChanged(listener); }

	void AddScreenChangedListener(Action listener) { AddScreenChanged(listener); }

	void SubscribeScreenChanged(Action listener) { AddScreenChanged(listener); }

	void RegisterOnScreenChanged(Action listener) { AddScreenChanged(listener); }

	void RegisterRaycastListener(Action listener) { AddScreenChanged(listener); }

	void AddEngineScreenModeChangedDelegate(Action listener) { AddScreenChanged(listener); }

	void __ne0cf6e53479316ef6040be72(Action listener) { RemoveScreenChanged(listener); }

	void UnregisterScreenChangedListener(Action listener) { RemoveScreenChanged(listener); }

	void RemoveEngineScreenModeChangedDelegate(Action listener) { RemoveScreenChanged(listener); }

	bool __ncd090c344dfaf075e706e53c() { return IsMainScreenCurrent(); }

	bool IsInGameScreen() { return IsMainScreenCurrent(); }

	bool __n6820e6a4936fe509e76a863d() { return IsBuildModeActive(); }

	bool IsCameraModeCursor() { return !IsCursorLocked(); }

	void RegisterListening(IClanScreenController screenLock) { AddScreenLock(screenLock); }

	void RegisterOpenChat(IClanScreenController screenLock) { AddScreenLock(screenLock); }

	void StopListening(IClanScreenController screenLock) { RemoveScreenLock(screenLock); }

	void UnregisterOpenChat(IClanScreenController screenLock) { RemoveScreenLock(screenLock); }

	void __n6b952578214ec0113cbe4430(IClanScreenController screenLock) { AddScreenLock(screenLock); }

	void __n534548c16a5f3311ca840e83(IClanScreenController screenLock) { RemoveScreenLock(screenLock); }
}
