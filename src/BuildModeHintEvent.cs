/// <summary>
/// Events that show or hide build-mode hints and disable or enable shortcut keys.
/// </summary>
public enum BuildModeHintEvent
{
	ShowHints = 0,
	HideHints = 1,
	DisableAllShortcutKeys = 2,
	EnableAllhortcutKeys = 3,
}
