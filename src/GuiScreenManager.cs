/*
 * Tracks which registered GUI screen is current and routes every open, close and toggle through
 * ProcessInput. ProcessInput calls OpenScreen or CloseCurrentScreen and fires the onHidden
 * listeners when either one reports a change. Each screen is an IHudState keyed by its GuiScreens
 * value: IsSynced tells whether it is open, GetSyncState tries to open it, and IsOwner is called
 * when it must hide. Opening or closing also sets the cursor mode, the ScreenVisibility layer, HUD
 * visibility and the shortcut policy, and posts a UI audio event. Shortcut keys arrive through
 * HandleShortCut and are filtered by the policy the current screen set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Svelto.IoC;

internal sealed class GuiScreenManager : ScreenNavigator2, GuiScreenService
{
	/// <summary>
	/// Both delegates start non-null, so they can be invoked before any listener is added. The
	/// current screen starts as Undefined, which HasNoScreen treats as no screen open.
	/// </summary>
	public GuiScreenManager()
	{
		this.onHidden = delegate()
		{
		};
		this.screens = new Dictionary<GuiScreens, IHudState>();
		this.onScreenBlocked = new Action<GuiScreens>(GuiScreenManager.OnScreenBlocked);
		this.inputBlockers = new UndoStack();
		this.currentScreen = GuiScreens.Undefined;
	}

	[Inject]
	public HudVisibilityService InputControl
	{
		private get
		{
			return this.inputControl;
		}
		set
		{
			this.inputControl = value;
		}
	}

	[Inject]
	public IModeSwitcher CursorMode
	{
		private get
		{
			return this.cursorMode;
		}
		set
		{
			this.cursorMode = value;
		}
	}

	[Inject]
	public IHudController HudController
	{
		private get
		{
			return this.hudController;
		}
		set
		{
			this.hudController = value;
		}
	}

	[Inject]
	public IStateSink ScreenVisibility
	{
		private get
		{
			return this.screenVisibility;
		}
		set
		{
			this.screenVisibility = value;
		}
	}

	/// <summary>
	/// Uses a compare-and-swap loop: if another thread replaced onHidden between the read and the
	/// swap, CompareExchange returns the newer delegate and the combine is retried on it.
	/// </summary>
	public void AddOnHiddenListener(Action listener)
	{
		Action action = this.onHidden;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action>(ref this.onHidden, (Action)Delegate.Combine(action2, listener), action);
		}
		while (action != action2);
	}

	/// <summary>
	/// Uses the same retry loop; removing a listener that was never added leaves the delegate
	/// unchanged.
	/// </summary>
	public void RemoveOnHiddenListener(Action listener)
	{
		Action action = this.onHidden;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action>(ref this.onHidden, (Action)Delegate.Remove(action2, listener), action);
		}
		while (action != action2);
	}

	public bool HasNoScreen()
	{
		return this.currentScreen == GuiScreens.Undefined;
	}

	/// <summary>
	/// True when the current screen is unregistered or sits on the HomeScreen layer, as long as it
	/// is not PauseMenu. With no screen open, Undefined has no entry unless something registered
	/// under it, so the result is true.
	/// </summary>
	public bool IsInGameplay()
	{
		bool result = true;
		IHudState hudState;
		if (this.screens.TryGetValue(this.GetCurrentScreen(), out hudState))
		{
			result = (hudState.GetScreenLayer() == ScreenLayer.HomeScreen);
		}
		return this.GetCurrentScreen() != GuiScreens.PauseMenu && result;
	}

	/// <summary>
	/// Dictionary.Add throws ArgumentException when two states report the same GuiScreens value;
	/// states earlier in the array stay registered.
	/// </summary>
	public void RegisterScreens(IHudState[] hudStates)
	{
		for (int i = 0; i < hudStates.Length; i++)
		{
			IHudState hudState = hudStates[i];
			this.screens.Add(hudState.GetGuiScreen(), hudState);
		}
	}

	/// <summary>
	/// When no screen is open, or the current one is unregistered, the stored policy is left as it
	/// is.
	/// </summary>
	public void ApplyCurrentShortCut()
	{
		if (this.screens.ContainsKey(this.currentScreen))
		{
			this.SetShortCutPolicy(this.screens[this.currentScreen].GetShortCutMode());
		}
	}

	public void SetInputBlocked(bool blocked)
	{
		this.inputBlocked = blocked;
	}

	public bool IsInputBlocked()
	{
		return this.inputBlocked;
	}

	public void SetShortCutPolicy(ShortCutMode mode)
	{
		this.shortCutMode = mode;
	}

	/// <summary>
	/// A block overrides the stored mode without overwriting it, so unblocking restores whatever
	/// SetShortCutPolicy last set.
	/// </summary>
	public ShortCutMode EffectiveShortCutPolicy()
	{
		if (this.inputBlocked)
		{
			return ShortCutMode.NoKeyboardInputAllowed;
		}
		return this.shortCutMode;
	}

	public bool IsCursorLocked()
	{
		return this.CursorMode.GetMode() == Mode.Lock;
	}

	public void HideCurrentScreen(bool animate = true)
	{
		// The Hide branch of ProcessInput ignores the screen argument and closes every open
		// screen.
		this.ProcessInput(this.GetCurrentScreen(), GuiInputType.Hide);
	}

	public void ShowScreen(GuiScreens screen)
	{
		this.ProcessInput(screen, GuiInputType.Show);
	}

	public void ToggleScreen(GuiScreens screen)
	{
		this.ProcessInput(screen, GuiInputType.Toggle);
	}

	public void ToggleCurrentScreen()
	{
		this.ProcessInput(this.GetCurrentScreen(), GuiInputType.Toggle);
	}

	public IHudState GetScreen(GuiScreens screen)
	{
		return this.screens[screen];
	}

	/// <summary>
	/// Hides one open screen through its IsOwner call only. It leaves currentScreen, the cursor,
	/// the HUD and the shortcut policy untouched and fires no onHidden.
	/// </summary>
	public void CloseScreen(GuiScreens screen)
	{
		if (this.screens[screen].IsSynced())
		{
			this.screens[screen].IsOwner();
		}
	}

	/// <summary>
	/// Reads the stored shortCutMode, not EffectiveShortCutPolicy, so SetInputBlocked has no effect
	/// here. AllShortCuts toggles any screen, OnlyGUINoSwitching toggles any screen except
	/// BattleCountdown, and OnlyEsc toggles only for a PauseMenu key or while PauseMenu is current.
	/// AnyKeyClear hides the current screen, and any other mode does nothing.
	/// </summary>
	public void HandleShortCut(GuiScreens screen)
	{
		GuiInputType guiInputType = GuiInputType.Toggle;
		if (this.shortCutMode == ShortCutMode.AllShortCuts)
		{
			this.ProcessInput(screen, guiInputType);
			return;
		}
		if (this.shortCutMode == ShortCutMode.OnlyGUINoSwitching)
		{
			if (screen != GuiScreens.BattleCountdown)
			{
				this.ProcessInput(screen, guiInputType);
				return;
			}
		}
		else
		{
			if (this.shortCutMode == ShortCutMode.OnlyEsc)
			{
				if (screen == GuiScreens.PauseMenu || this.GetCurrentScreen() == GuiScreens.PauseMenu)
				{
					this.ProcessInput(screen, guiInputType);
					return;
				}
			}
			else if (this.shortCutMode == ShortCutMode.AnyKeyClear)
			{
				this.HideCurrentScreen(true);
			}
		}
	}

	public bool IsInBuildMode()
	{
		return this.currentScreen == GuiScreens.BuildMode;
	}

	public GuiScreens GetCurrentScreen()
	{
		return this.currentScreen;
	}

	public void OnEscapePressed()
	{
		// If the top input blocker consumes the key by returning true from UndoLast, Escape does
		// nothing else; otherwise it acts as the PauseMenu shortcut.
		if (this.inputBlockers.UndoLast())
		{
			return;
		}
		this.HandleShortCut(GuiScreens.PauseMenu);
	}

	public bool IsScreenAllowed(GuiScreens screen)
	{
		return false;
	}

	private void ProcessInput(GuiScreens screen, GuiInputType inputType)
	{
		if (this.isProcessingLocked)
		{
			return;
		}
		bool flag = false;
		switch (inputType)
		{
		case GuiInputType.Show:
			flag = this.OpenScreen(screen);
			break;
		case GuiInputType.Hide:
			flag = this.CloseCurrentScreen();
			break;
		case GuiInputType.Toggle:
			// When the named screen is open, this closes all open screens, not just that one. An
			// unregistered screen makes the indexer throw KeyNotFoundException.
			if (this.screens[screen].IsSynced())
			{
				flag = this.CloseCurrentScreen();
			}
			else
			{
				flag = this.OpenScreen(screen);
			}
			break;
		}
		// Fires after any successful open or close, so onHidden listeners run on screen changes in
		// both directions.
		if (flag)
		{
			this.onHidden();
		}
	}

	public bool IsTutorialOpen()
	{
		return this.screens[GuiScreens.SimulationTutorialScreen].IsSynced();
	}

	public bool IsGameplayInputAllowed()
	{
		IHudState hudState;
		// Unlike IsTutorialOpen, which throws when the tutorial screen is unregistered, this
		// treats a missing tutorial as closed.
		return (!this.screens.TryGetValue(GuiScreens.SimulationTutorialScreen, out hudState) || !hudState.IsSynced()) && this.currentScreen != GuiScreens.PauseMenu;
	}

	private void SetMode(Mode mode)
	{
		// Skips the switch when the cursor is already in the requested mode; Free goes through
		// EnterModeThree and every other mode through EnterModeFive.
		if (mode == this.CursorMode.GetMode())
		{
			return;
		}
		if (mode != Mode.Free)
		{
			this.CursorMode.EnterModeFive();
			return;
		}
		this.CursorMode.EnterModeThree();
	}

	/// <summary>
	/// Asks each open screen whose IsThirdHudVisible is false to hide via IsOwner, in dictionary
	/// order. The first refusal returns false at once, leaving screens already visited hidden. The
	/// method also returns false when no such screen is open.
	/// </summary>
	private bool HideAllScreens()
	{
		bool result = false;
		foreach (KeyValuePair<GuiScreens, IHudState> keyValuePair in this.screens)
		{
			if (keyValuePair.Value.IsSynced() && !keyValuePair.Value.IsThirdHudVisible())
			{
				if (!keyValuePair.Value.IsOwner())
				{
					return false;
				}
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Selects the same screens as HideAllScreens, but ignores every IsOwner result and never stops
	/// early.
	/// </summary>
	private void HideOpenScreens()
	{
		foreach (KeyValuePair<GuiScreens, IHudState> keyValuePair in this.screens)
		{
			if (keyValuePair.Value.IsSynced() && !keyValuePair.Value.IsThirdHudVisible())
			{
				keyValuePair.Value.IsOwner();
			}
		}
	}

	private bool IsTutorialScreen(GuiScreens screen)
	{
		return screen == GuiScreens.SimulationTutorialScreen;
	}

	/// <summary>
	/// Already-open screens return false. Any screen other than Chat first hides the open ones, and
	/// this happens before GetSyncState, so they stay hidden even if the target then declines. A
	/// declined open goes to the onScreenBlocked listeners.
	/// </summary>
	private bool OpenScreen(GuiScreens screen)
	{
		if (this.screens[screen].IsSynced())
		{
			return false;
		}
		if (screen != GuiScreens.Chat)
		{
			this.HideOpenScreens();
		}
		if (this.screens[screen].GetSyncState() == ScreenResult.Opening)
		{
			// The tutorial screen frees the cursor; every other screen locks it.
			this.SetMode(this.IsTutorialScreen(screen) ? Mode.Free : Mode.Lock);
			this.currentScreen = screen;
			this.ScreenVisibility.SetState(this.screens[screen].GetScreenLayer());
			this.SetShortCutPolicy(this.screens[screen].GetShortCutMode());
			this.InputControl.SetHudVisible(this.screens[screen].IsFirstHudVisible());
			Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuOpen));
			return true;
		}
		this.onScreenBlocked(screen);
		return false;
	}

	private bool CloseCurrentScreen()
	{
		// Nothing changes unless HideAllScreens reports success, so the current screen and policy
		// survive a refused close.
		if (!this.HideAllScreens())
		{
			return false;
		}
		this.SetMode(Mode.Lock);
		this.SetShortCutPolicy(ShortCutMode.AllShortCuts);
		this.InputControl.SetHudVisible(false);
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuClosed));
		this.ScreenVisibility.SetState(ScreenLayer.HomeScreen);
		this.currentScreen = GuiScreens.Undefined;
		return true;
	}

	public void AddInputBlocker(IClanScreenController blocker)
	{
		this.inputBlockers.PushAction(blocker);
	}

	public void RemoveInputBlocker(IClanScreenController blocker)
	{
		this.inputBlockers.RemoveAction(blocker);
	}

	public void AddScreenBlockedListener(Action<GuiScreens> listener)
	{
		Action<GuiScreens> action = this.onScreenBlocked;
		Action<GuiScreens> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<GuiScreens>>(ref this.onScreenBlocked, (Action<GuiScreens>)Delegate.Combine(action2, listener), action);
		}
		while (action != action2);
	}

	public void RemoveScreenBlockedListener(Action<GuiScreens> listener)
	{
		Action<GuiScreens> action = this.onScreenBlocked;
		Action<GuiScreens> action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action<GuiScreens>>(ref this.onScreenBlocked, (Action<GuiScreens>)Delegate.Remove(action2, listener), action);
		}
		while (action != action2);
	}

	private static void OnScreenBlocked(GuiScreens screen)
	{
	}

	/// <summary>
	/// These explicit members only forward. GetShortCutMode reports the effective policy, so it
	/// returns NoKeyboardInputAllowed while shortcuts are disabled.
	/// </summary>
	void GuiScreenService.HideScreen(GuiScreens screen) { this.CloseScreen(screen); }

	void GuiScreenService.SetShortCutMode(ShortCutMode mode) { this.SetShortCutPolicy(mode); }

	ShortCutMode GuiScreenService.GetShortCutMode() { return this.EffectiveShortCutPolicy(); }

	void GuiScreenService.ApplyCurrentShortCutMode() { this.ApplyCurrentShortCut(); }

	void GuiScreenService.SetShortCutsDisabled(bool disabled) { this.SetInputBlocked(disabled); }

	bool GuiScreenService.AreShortCutsDisabled() { return this.IsInputBlocked(); }

	void GuiScreenService.AddScreenChanged(Action listener) { this.AddOnHiddenListener(listener); }

	void GuiScreenService.RemoveScreenChanged(Action listener) { this.RemoveOnHiddenListener(listener); }

	bool GuiScreenService.IsMainScreenCurrent() { return this.IsInGameplay(); }

	bool GuiScreenService.IsBuildModeActive() { return this.IsInBuildMode(); }

	void GuiScreenService.AddScreenLock(IClanScreenController screenLock) { this.AddInputBlocker(screenLock); }

	void GuiScreenService.RemoveScreenLock(IClanScreenController screenLock) { this.RemoveInputBlocker(screenLock); }

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private HudVisibilityService inputControl;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IModeSwitcher cursorMode;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IHudController hudController;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IStateSink screenVisibility;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action onHidden;

	private Dictionary<GuiScreens, IHudState> screens;

	private ShortCutMode shortCutMode;

	private bool isProcessingLocked;

	/// <summary>
	/// Outside the constructor, only a successful OpenScreen sets this, and CloseCurrentScreen
	/// resets it to Undefined.
	/// </summary>
	private GuiScreens currentScreen;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action<GuiScreens> onScreenBlocked;

	private UndoStack inputBlockers;

	private bool inputBlocked;
}
