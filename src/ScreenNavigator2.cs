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
}
