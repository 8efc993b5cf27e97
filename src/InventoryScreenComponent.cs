/*
 * HUD state for the inventory screen. It picks the top bar style and shortcut set depending on
 * whether build mode is active. GetSyncState has side effects: it shows either the Edit or the
 * MainMenu screen, then fires the close listeners. IsOwner hides the current screen before
 * returning true. IsSynced is false until ScreenService has been injected.
 */
using System;
using Svelto.ES.Legacy;
using Svelto.IoC;

internal sealed class InventoryScreenComponent : IHudState, IComponent
{
	/// <summary>
	/// Starts as an empty delegate, so invoking it never hits null, even after every listener has
	/// been removed.
	/// </summary>
	private Action m_onClose = delegate
	{
	};

	[Inject]
	internal ScreenNavigator ScreenState
	{
		private get;
		set;
	}

	[Inject]
	internal BuildScreenController ScreenService
	{
		private get;
		set;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.InventoryScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		TopBarStyle style;
		if (this.ScreenState.IsBuildModeActive())
		{
			style = TopBarStyle.BuildMode;
		}
		else
		{
			style = TopBarStyle.Default;
		}
		return style;
	}

	public ShortCutMode GetShortCutMode()
	{
		ShortCutMode mode;
		if (this.ScreenState.IsBuildModeActive())
		{
			mode = ShortCutMode.BuildShortCuts;
		}
		else
		{
			mode = ShortCutMode.AllShortCuts;
		}
		return mode;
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

	public void AddCloseListener(Action listener)
	{
		this.m_onClose += listener;
	}

	public void RemoveCloseListener(Action listener)
	{
		this.m_onClose -= listener;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Default;
	}

	public ScreenResult GetSyncState()
	{
		ScreenType screen;
		if (this.ScreenState.IsBuildModeActive())
		{
			screen = ScreenType.Edit;
		}
		else
		{
			screen = ScreenType.MainMenu;
		}
		// The screen is shown before the close listeners run, so listeners see the new screen
		// already requested.
		this.ScreenService.ShowScreen(screen);
		this.m_onClose();
		return ScreenResult.None;
	}

	public bool IsOwner()
	{
		this.ScreenService.HideScreen();
		return true;
	}

	public bool IsSynced()
	{
		return this.ScreenService != null && this.ScreenService.IsScreenActive();
	}
}
