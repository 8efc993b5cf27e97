/// <summary>
/// How a screen stands over the battle HUD; the HUD's parts hide or stay by it. The screens name
/// the layers in several ways; each name below stands for one of them.
/// </summary>
public enum ScreenLayer
{
	/// <summary>No screen is open: the whole HUD shows.</summary>
	HomeScreen,
	/// <summary>A screen that covers the view: the HUD's parts hide under it.</summary>
	FullScreen,
	/// <summary>A screen over the HUD, which stays as it is.</summary>
	Overlay,
	/// <summary>The battle's stats screen once the battle is over.</summary>
	PostBattle,

	HideAll = FullScreen,
	BattleHud = FullScreen,
	Minimal = FullScreen,
	Default = FullScreen,
	Square = FullScreen,
	axjs = FullScreen,

	None = Overlay,
	Normal = Overlay,
	NotSpecified = Overlay,
	Popup = Overlay,
	PauseMenu = Overlay,
	Editing = Overlay,
	DoNotFade = Overlay,
}
