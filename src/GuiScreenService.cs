using System;

/// <summary>
/// The screen navigation of a world as its presenters see it: which screen is open, the keyboard
/// shortcut mode, screen-changed listeners and the locks that escape undoes first.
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
}
