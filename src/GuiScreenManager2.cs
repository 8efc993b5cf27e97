/*
 * Tracks which GUI screen is current and which main screen, BuildMode or Garage, was shown last,
 * and routes every show, hide and toggle request through HandleInput to TryShowScreen or
 * TryHideCurrentScreen. A successful show makes the screen current and sets the top bar style,
 * shortcut mode, HUD visibility and camera mode from it. A successful hide resets these; when a
 * top bar is registered, it then shows the last main screen again. Screens must first be
 * registered through RegisterScreens, since most members index _screens directly and throw for
 * unknown screens. The starting screen comes from the first world mode change only.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class GuiScreenManager2 : ScreenNavigator, IInitialize, GuiScreenService
{
	/// <summary>
	/// Both delegates start empty so they can be invoked with no listeners; TryShowScreen calls
	/// _onScreenOpened without a null check.
	/// </summary>
	private Action _onScreenChanged;
	private Action<GuiScreens> _onScreenOpened;
	private UndoStack _screenLocks;
	private readonly GuiScreens[] _mainScreens;
	private Dictionary<GuiScreens, IHudState> _screens;
	private ShortCutMode _shortCutMode;
	private bool _shortCutsDisabled;
	private GuiScreens _currentScreen;
	/// <summary>
	/// Changes only when a main screen is shown or on the first world mode change.
	/// IsBuildModeActive and IsGarageActive read this field, not _currentScreen, so they stay true
	/// while a screen such as the pause menu sits on top.
	/// </summary>
	private GuiScreens _lastScreen;
	/// <summary>
	/// Set by RegisterScreens. When present, hides end by showing _lastScreen again; when null, a
	/// hide locks the camera instead.
	/// </summary>
	private CompositionRoot3 _topBar;

	public GuiScreenManager2()
	{
		_onScreenChanged = () => { };
		_onScreenOpened = screen => { };
		_screenLocks = new UndoStack();
		_mainScreens = new GuiScreens[] { GuiScreens.BuildMode, GuiScreens.Garage };
		_screens = new Dictionary<GuiScreens, IHudState>();
		_lastScreen = GuiScreens.Garage;
	}

	[Inject]
	public HudVisibilityService HudService { private get; set; }

	[Inject]
	public IModeSwitcher CameraModeService { private get; set; }

	[Inject]
	public IHudController ToolSelectionService { private get; set; }

	[Inject]
	public WorldSwitchNotifier WorldSwitchNotifier { private get; set; }

	public void AddScreenChanged(Action listener)
	{
		_onScreenChanged += listener;
	}

	public void RemoveScreenChanged(Action listener)
	{
		_onScreenChanged -= listener;
	}

	public void AddScreenListener(Action<GuiScreens> listener)
	{
		_onScreenOpened += listener;
	}

	public void RemoveScreenListener(Action<GuiScreens> listener)
	{
		_onScreenOpened -= listener;
	}

	void IInitialize.OnDependenciesInjected()
	{
		WorldSwitchNotifier.AddModeChangedListener(OnWorldModeChanged);
	}

	/// <summary>
	/// Runs for the first mode change only, since it unsubscribes itself. GarageMode maps to Garage
	/// and every other mode to BuildMode.
	/// </summary>
	private void OnWorldModeChanged(WorldSwitchMode mode)
	{
		_currentScreen = mode == WorldSwitchMode.GarageMode ? GuiScreens.Garage : GuiScreens.BuildMode;
		_lastScreen = _currentScreen;
		WorldSwitchNotifier.RemoveModeChangedListener(OnWorldModeChanged);
	}

	public void ShowLastScreen()
	{
		HandleInput(_lastScreen, GuiInputType.Show, true);
	}

	/// <summary>
	/// Keys come from each screen's GetGuiScreen, and Dictionary.Add throws on a duplicate key. If
	/// several screens are CompositionRoot3, the last one becomes the top bar.
	/// </summary>
	public void RegisterScreens(IHudState[] screens)
	{
		for (int i = 0; i < screens.Length; i++)
		{
			IHudState screen = screens[i];
			if (screen is CompositionRoot3)
			{
				_topBar = screen as CompositionRoot3;
			}
			_screens.Add(screen.GetGuiScreen(), screen);
		}
	}

	public void ApplyCurrentShortCutMode()
	{
		// Guarded so it does nothing while the current screen is unregistered.
		if (_screens.ContainsKey(_currentScreen))
		{
			SetShortCutMode(_screens[_currentScreen].GetShortCutMode());
		}
	}

	public void SetShortCutMode(ShortCutMode mode)
	{
		_shortCutMode = mode;
	}

	public void SetShortCutsDisabled(bool disabled)
	{
		_shortCutsDisabled = disabled;
	}

	public bool AreShortCutsDisabled()
	{
		return _shortCutsDisabled;
	}

	/// <summary>
	/// The disabled flag overrides _shortCutMode without overwriting it, so enabling shortcuts
	/// again restores the stored mode.
	/// </summary>
	public ShortCutMode GetShortCutMode()
	{
		if (_shortCutsDisabled)
		{
			return ShortCutMode.NoKeyboardInputAllowed;
		}
		return _shortCutMode;
	}

	public bool IsPauseMenuOpenable()
	{
		GuiScreens current = GetCurrentScreen();
		if (IsBuildModeActive())
		{
			return current != GuiScreens.PauseMenu;
		}
		return false;
	}

	bool GuiScreenService.IsCursorLocked()
	{
		return CameraModeService.GetMode() == Mode.Lock;
	}

	/// <summary>
	/// In camera Lock mode the top bar shows on any screen. Otherwise multiplayer targets need
	/// TopBar to be current, and all others need BuildMode.
	/// </summary>
	public bool IsTopBarVisible()
	{
		if (CameraModeService.GetMode() == Mode.Lock)
		{
			return true;
		}
		if (WorldSwitchController.IsMultiplayerTarget())
		{
			return GetCurrentScreen() == GuiScreens.TopBar;
		}
		return GetCurrentScreen() == GuiScreens.BuildMode;
	}

	public void ShowScreen(GuiScreens screen)
	{
		HandleInput(screen, GuiInputType.Show, true);
	}

	public void ToggleScreen(GuiScreens screen)
	{
		HandleInput(screen, GuiInputType.Toggle, true);
	}

	public void ToggleCurrentScreen()
	{
		HandleInput(GetCurrentScreen(), GuiInputType.Toggle, true);
	}

	/// <summary>
	/// A pending screen lock takes the request: when UndoLast returns true, nothing is hidden.
	/// </summary>
	public void HideCurrentScreen(bool hideTopBar = true)
	{
		if (_screenLocks.UndoLast())
		{
			return;
		}
		HandleInput(GetCurrentScreen(), GuiInputType.Hide, hideTopBar);
	}

	public IHudState GetScreen(GuiScreens screen)
	{
		return _screens[screen];
	}

	/// <summary>
	/// In build mode with the Paint readiness state, an inventory toggle opens the paint colour
	/// selector instead.
	/// </summary>
	public void ToggleScreenOrPaintSelector(GuiScreens screen)
	{
		if (screen == GuiScreens.InventoryScreen && ToolSelectionService.GetReadinessState() == IHudController.ReadinessState.Paint && IsBuildModeActive())
		{
			screen = GuiScreens.PaintColorSelector;
		}
		HandleInput(screen, GuiInputType.Toggle, true);
	}

	public void TogglePauseMenu()
	{
		if (_screenLocks.UndoLast())
		{
			return;
		}
		if (IsMainScreen(GetCurrentScreen()))
		{
			HandleInput(GuiScreens.PauseMenu, GuiInputType.Show, true);
		}
		else
		{
			HideCurrentScreen(true);
		}
	}

	public GuiScreens GetCurrentScreen()
	{
		return _currentScreen;
	}

	public string GetLastScreenName()
	{
		return _lastScreen.ToString();
	}

	public bool IsBuildModeActive()
	{
		return _lastScreen == GuiScreens.BuildMode;
	}

	public bool IsGarageActive()
	{
		return _lastScreen == GuiScreens.Garage;
	}

	public bool IsMainScreenCurrent()
	{
		GuiScreens current = GetCurrentScreen();
		return current == GuiScreens.BuildMode || current == GuiScreens.Garage;
	}

	public bool IsMainScreen(GuiScreens screen)
	{
		for (int i = 0; i < _mainScreens.Length; i++)
		{
			GuiScreens mainScreen = _mainScreens[i];
			if (mainScreen == screen)
			{
				return true;
			}
		}
		return false;
	}

	public string GetCurrentScreenName()
	{
		return _currentScreen.ToString();
	}

	/// <summary>
	/// Screens open and close within the call that asks for them, so no change is ever under way.
	/// </summary>
	public bool IsTransitioning()
	{
		return false;
	}

	public bool IsScreenOpen(GuiScreens screen)
	{
		return _screens.ContainsKey(screen) && _screens[screen].IsSynced();
	}

	public bool IsAnyScreenOpen()
	{
		foreach (KeyValuePair<GuiScreens, IHudState> pair in _screens)
		{
			if (pair.Value.IsSynced() && !pair.Value.IsThirdHudVisible())
			{
				return true;
			}
		}
		return false;
	}

	public void CloseAll()
	{
		HideActiveScreens();
	}

	public bool IsLastScreenCurrent()
	{
		return _lastScreen == _currentScreen;
	}

	/// <summary>
	/// Toggle picks show or hide from the target's IsSynced, but the hide path acts on all active
	/// screens rather than on the target alone. Listeners get _onScreenChanged only when the chosen
	/// path returns true.
	/// </summary>
	private void HandleInput(GuiScreens screen, GuiInputType inputType, bool hideTopBar)
	{
		bool changed = false;
		switch (inputType)
		{
		case GuiInputType.Show:
			changed = TryShowScreen(screen);
			break;
		case GuiInputType.Hide:
			changed = TryHideCurrentScreen(hideTopBar);
			break;
		case GuiInputType.Toggle:
			if (_screens[screen].IsSynced())
			{
				changed = TryHideCurrentScreen(true);
			}
			else
			{
				changed = TryShowScreen(screen);
			}
			break;
		}
		if (changed)
		{
			SafeEvent.SafeRaise(_onScreenChanged);
		}
	}

	public bool IsMothershipTutorialShown()
	{
		return _screens[GuiScreens.MothershipTutorialScreen].IsSynced();
	}

	public bool IsInteractiveScreenActive()
	{
		if (_screens[GuiScreens.MothershipTutorialScreen].IsSynced())
		{
			return false;
		}
		return _currentScreen == GuiScreens.Garage || _currentScreen == GuiScreens.BuildMode || _currentScreen == GuiScreens.CustomGameScreen || _currentScreen == GuiScreens.BattleCountdown || _currentScreen == GuiScreens.PrebuiltRobotScreen;
	}

	/// <summary>
	/// Does nothing if the camera is already in the requested mode. Free calls EnterModeThree, and
	/// any other mode calls EnterModeFive.
	/// </summary>
	private void SetCameraMode(Mode mode)
	{
		if (mode == CameraModeService.GetMode())
		{
			return;
		}
		if (mode == Mode.Free)
		{
			CameraModeService.EnterModeThree();
		}
		else
		{
			CameraModeService.EnterModeFive();
		}
	}

	public void HideScreen(GuiScreens screen)
	{
		if (_screens[screen].IsSynced())
		{
			_screens[screen].IsOwner();
		}
	}

	/// <summary>
	/// Calls IsOwner on each screen that IsSynced and whose IsThirdHudVisible is false. It returns
	/// false at the first false answer, and screens already called are left as that call left them.
	/// Returns true only if at least one such screen exists and all answered true.
	/// </summary>
	private bool TryHideActiveScreens()
	{
		bool hidden = false;
		foreach (KeyValuePair<GuiScreens, IHudState> pair in _screens)
		{
			if (!pair.Value.IsThirdHudVisible() && pair.Value.IsSynced())
			{
				if (!pair.Value.IsOwner())
				{
					return false;
				}
				hidden = true;
			}
		}
		return hidden;
	}

	private void HideActiveScreens()
	{
		foreach (KeyValuePair<GuiScreens, IHudState> pair in _screens)
		{
			if (pair.Value.IsSynced() && !pair.Value.IsThirdHudVisible())
			{
				pair.Value.IsOwner();
			}
		}
	}

	/// <summary>
	/// A screen that already IsSynced returns false, so showing it twice raises no event.
	/// </summary>
	private bool TryShowScreen(GuiScreens screen)
	{
		if (_screens[screen].IsSynced())
		{
			return false;
		}
		// Chat and the generic pop-up open over the current screens without touching them or the
		// last screen's owner flag.
		if (screen != GuiScreens.Chat && screen != GuiScreens.GenericPopUp)
		{
			HideActiveScreens();
			if (_screens[screen].IsSecondHudVisible())
			{
				_screens[_lastScreen].SetOwner(false);
			}
			else if (_screens.ContainsKey(_lastScreen))
			{
				_screens[_lastScreen].SetOwner(true);
			}
		}
		ScreenResult result = _screens[screen].GetSyncState();
		// On Done the screen becomes current, and also last if it is a main screen. BuildMode
		// locks the camera and any other screen frees it; TopBarStyle.SameAsPrevious keeps the
		// bar's style.
		if (result == ScreenResult.Done)
		{
			if (IsMainScreen(screen))
			{
				_lastScreen = screen;
			}
			_currentScreen = screen;
			if (_topBar != null && _screens[screen].GetTopBarStyle() != TopBarStyle.SameAsPrevious)
			{
				_topBar.SetStyle(_screens[screen].GetTopBarStyle());
			}
			SetShortCutMode(_screens[screen].GetShortCutMode());
			HudService.SetHudVisible(_screens[screen].IsFirstHudVisible());
			SetCameraMode(IsBuildModeScreen(screen) ? Mode.Lock : Mode.Free);
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuOpen));
			return true;
		}
		// Any result other than Done goes to the _onScreenOpened listeners and returns false.
		// HideCurrent also routes through HideCurrentScreen, so a screen lock can take it.
		_onScreenOpened(screen);
		if (result == ScreenResult.HideCurrent)
		{
			HideCurrentScreen(true);
		}
		return false;
	}

	private bool IsBuildModeScreen(GuiScreens screen)
	{
		return screen == GuiScreens.BuildMode;
	}

	private bool TryHideCurrentScreen(bool hideTopBar)
	{
		// If no active screen was handled, the camera returns to the mode of the last main screen
		// and nothing else changes.
		if (!TryHideActiveScreens())
		{
			SetCameraMode(IsBuildModeScreen(_lastScreen) ? Mode.Lock : Mode.Free);
			return false;
		}
		if (_topBar != null)
		{
			if (hideTopBar)
			{
				_topBar.SetStyle(TopBarStyle.OffScreen);
			}
		}
		else
		{
			SetCameraMode(Mode.Lock);
		}
		SetShortCutMode(ShortCutMode.AllShortCuts);
		HudService.SetHudVisible(false);
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuClosed));
		// The nested HandleInput raises its own change event if the re-show succeeds, and
		// returning false stops the outer call from raising a second one. For example, hiding the
		// pause menu in build mode tries to show BuildMode again.
		if (_topBar != null)
		{
			HandleInput(_lastScreen, GuiInputType.Show, true);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Locks form a stack; each HideCurrentScreen or TogglePauseMenu call first lets UndoLast take
	/// the request.
	/// </summary>
	public void AddScreenLock(IClanScreenController screenLock)
	{
		_screenLocks.PushAction(screenLock);
	}

	public void RemoveScreenLock(IClanScreenController screenLock)
	{
		_screenLocks.RemoveAction(screenLock);
	}
}
