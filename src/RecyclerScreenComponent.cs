/*
 * HUD state for the recycler screen. Whether the garage is active decides the top bar style, the
 * shortcut mode and which screen GetSyncState shows. GetSyncState also runs the closed callbacks,
 * and IsOwner hides the screen. The other HUD queries return fixed values.
 */
using System;
using Svelto.IoC;

internal sealed class RecyclerScreenComponent : IHudState, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Starting from an empty delegate lets _onClosed be invoked with no null check, even after
	/// every added callback is removed.
	/// </summary>
	private Action _onClosed = delegate { };

	[Inject]
	internal PremiumBonusScreenController ScreenNavigator { private get; set; }

	[Inject]
	internal ScreenNavigator DeviceInfo { private get; set; }

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.RecyclerScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return DeviceInfo.IsGarageActive() ? TopBarStyle.FullScreenInterface : TopBarStyle.Default;
	}

	public ShortCutMode GetShortCutMode()
	{
		return DeviceInfo.IsGarageActive() ? ShortCutMode.AllShortCuts : ShortCutMode.OnlyEsc;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public void SetOwner(bool visible)
	{
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public void AddClosedCallback(Action callback)
	{
		_onClosed += callback;
	}

	public void RemoveClosedCallback(Action callback)
	{
		_onClosed -= callback;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Default;
	}

	public ScreenResult GetSyncState()
	{
		// MainMenu is shown when the garage is active, Edit otherwise. The closed callbacks run
		// only after ShowScreen.
		ScreenType screenType = DeviceInfo.IsGarageActive() ? ScreenType.MainMenu : ScreenType.Edit;
		ScreenNavigator.ShowScreen(screenType);
		_onClosed();
		return ScreenResult.None;
	}

	public bool IsOwner()
	{
		ScreenNavigator.HideScreen();
		return true;
	}

	public bool IsSynced()
	{
		// Returns false before injection has set the property.
		if (ScreenNavigator == null)
		{
			return false;
		}
		return ScreenNavigator.IsScreenActive();
	}
}
