/// <summary>
/// Opens and closes the screens in battle, and sets which shortcut keys reach them.
/// </summary>
public interface ScreenNavigator2
{
	void ShowScreen(GuiScreens screen);
	void HideCurrentScreen(bool animate = true);
	void ToggleCurrentScreen();
	GuiScreens GetCurrentScreen();
	void SetShortCutPolicy(ShortCutMode mode);
	ShortCutMode EffectiveShortCutPolicy();
	void OnEscapePressed();

	void __nbb86fdf75b05ccb7eb4c9847() { HideCurrentScreen(); }
	void __neb99ce5c4da13b5e464c77bd(ShortCutMode mode) { SetShortCutPolicy(mode); }
}
