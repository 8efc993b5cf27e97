using Svelto.IoC;

/// <summary>
/// HUD settings for the forge screen, as for the recycler's: the forge of the mothership or of
/// build mode is shown by the forge screens' holder.
/// </summary>
internal sealed class ForgeScreenComponent : IHudState, Svelto.ES.Legacy.IComponent
{
	[Inject]
	internal CubeForgeScreens ForgeScreens { private get; set; }

	[Inject]
	internal ScreenNavigator Navigator { private get; set; }

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.ForgeScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return Navigator.IsGarageActive() ? TopBarStyle.FullScreenInterface : TopBarStyle.Default;
	}

	public ShortCutMode GetShortCutMode()
	{
		return Navigator.IsGarageActive() ? ShortCutMode.AllShortCuts : ShortCutMode.OnlyEsc;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public void SetOwner(bool visible)
	{
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Default;
	}

	public ScreenResult GetSyncState()
	{
		ForgeScreens.ShowScreen(Navigator.IsGarageActive() ? ScreenType.MainMenu : ScreenType.Edit);
		return ScreenResult.None;
	}

	public bool IsOwner()
	{
		ForgeScreens.HideCurrentScreen();
		return true;
	}

	public bool IsSynced()
	{
		return ForgeScreens != null && ForgeScreens.IsCurrentScreenActive();
	}
}
