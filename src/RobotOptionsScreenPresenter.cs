/*
 * Describes the robot options HUD state: a full-screen top bar, Esc-only shortcuts and only the
 * first HUD shown. GetSyncState shows the options through the injected presenter, IsOwner hides
 * them and returns true, and IsSynced reports whether they are visible.
 */
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class RobotOptionsScreenPresenter : IHudState, IComponent
{
	[Inject]
	private NewRobotOptionsPresenter _handler
	{
		get;
	set; }

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.NewRobotOptionsScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyEsc;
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

	public ScreenLayer GetScreenLayer()
	{
		return default(ScreenLayer);
	}

	public ScreenResult GetSyncState()
	{
		_handler.ShowOptions(true);
		return default(ScreenResult);
	}

	public bool IsOwner()
	{
		_handler.ShowOptions(false);
		return true;
	}

	public void SetOwner(bool isPausedState)
	{
	}

	public bool IsSynced()
	{
		return _handler.IsOptionsVisible();
	}
}
