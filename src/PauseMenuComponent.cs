/// <summary>
/// HUD state for the pause menu overlay, driven by a PauseMenuWidgetSimulation that arrives through
/// RegisterWidget. GetSyncState shows the client or server variant according to
/// SessionState.CanAdvance, invokes the close listeners and sets the pause flag. IsOwner hides the
/// widget and clears the flag. Neither method checks for a missing widget, so registration has to
/// come first. HandleButton sends button presses to handlers that play a UI sound, may build and
/// run commands, and hide the current screen.
/// </summary>
internal sealed class PauseMenuComponent : global::IHudState, global::GameContextRoot, global::Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Starts as an empty delegate so it can be invoked without a null check. The initial no-op
	/// stays in the invocation list, so removing every added listener never leaves the field null.
	/// </summary>
	private global::System.Action closeListeners;

	/// <summary>
	/// Null until RegisterWidget passes in a PauseMenuWidgetSimulation.
	/// </summary>
	private global::PauseMenuWidgetSimulation pauseMenu;

	public PauseMenuComponent()
	{
		this.closeListeners = delegate
		{
		};
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::FlagHandlerBase PauseState
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::Svelto.Command.ICommandFactory CommandFactory
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::ScreenNavigator2 InputController
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::WeaponTargetMap GuiService
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::TargetIdIndex AudioController
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::TargetLockTracker TutorialService
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::IPlayerSession TeleportController
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	public global::ISimpleEventSource ShortcutSettings
	{
		private get;
		set;
	}

	[global::Svelto.IoC.InjectAttribute]
	internal global::MatchService SessionState
	{
		private get;
		set;
	}

	public void SetPauseMenu(global::PauseMenuWidgetSimulation view)
	{
		this.pauseMenu = view;
	}

	/// <summary>
	/// The fixed traits below make the pause menu an overlay screen with the top bar off screen,
	/// Escape as the only shortcut and only the first HUD visible.
	/// </summary>
	[global::System.Runtime.CompilerServices.SpecialName]
	public global::GuiScreens GetGuiScreen() => global::GuiScreens.PauseMenu;

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::TopBarStyle GetTopBarStyle() => global::TopBarStyle.OffScreen;

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::ShortCutMode GetShortCutMode() => global::ShortCutMode.OnlyEsc;

	[global::System.Runtime.CompilerServices.SpecialName]
	public global::ScreenLayer GetScreenLayer() => global::ScreenLayer.Overlay;

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool IsFirstHudVisible() => true;

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool IsSecondHudVisible() => false;

	[global::System.Runtime.CompilerServices.SpecialName]
	public bool IsThirdHudVisible() => false;

	public void SetOwner(bool enabled)
	{
	}

	/// <summary>
	/// Picks the client variant of the menu in a tutorial, else the server one, notifies close
	/// listeners, then sets the pause flag.
	/// </summary>
	public global::ScreenResult GetSyncState()
	{
		if (this.SessionState.CanAdvance())
		{
			this.pauseMenu.Show(global::PauseMenuWidgetSimulation.PauseMenuScreen.Client);
		}
		else
		{
			this.pauseMenu.Show(global::PauseMenuWidgetSimulation.PauseMenuScreen.Server);
		}
		this.closeListeners();
		this.PauseState.SetPaused(true);
		return default(global::ScreenResult);
	}

	/// <summary>
	/// Undoes GetSyncState: it hides the widget, clears the pause flag and always returns true.
	/// </summary>
	public bool IsOwner()
	{
		this.pauseMenu.Hide();
		this.PauseState.SetPaused(false);
		return true;
	}

	public bool IsSynced()
	{
		// The null check comes first, so this is false before any widget has been registered.
		return !(this.pauseMenu == null) && this.pauseMenu.IsActive();
	}

	public void RegisterWidget(global::IGuiWidget guiWidget)
	{
		// The as cast gives null for any other widget type, which replaces an earlier menu with
		// null.
		this.SetPauseMenu(guiWidget as global::PauseMenuWidgetSimulation);
	}

	public void HandleButton(global::ButtonType arg1)
	{
		// Button types other than these four are ignored.
		switch (arg1)
		{
		case global::ButtonType.Confirm:
			this.OnConfirm();
			break;
		case global::ButtonType.Cancel:
			this.OnCancel();
			break;
		case global::ButtonType.SkipTutorial:
			this.OnSkipTutorial();
			break;
		case global::ButtonType.Teleport:
			this.OnTeleport();
			break;
		}
	}

	/// <summary>
	/// Lock-free add: if another thread replaced the delegate between the read and the swap, the
	/// compare-exchange returns the newer value and the loop combines again.
	/// </summary>
	public void AddCloseListener(global::System.Action listener)
	{
		global::System.Action action = this.closeListeners;
		global::System.Action previous;
		do
		{
			previous = action;
			action = global::System.Threading.Interlocked.CompareExchange<global::System.Action>(ref this.closeListeners, (global::System.Action)global::System.Delegate.Combine(previous, listener), action);
		}
		while (action != previous);
	}

	/// <summary>
	/// Same retry loop as AddCloseListener; removing a listener that is not present leaves the
	/// delegate as it was.
	/// </summary>
	public void RemoveCloseListener(global::System.Action listener)
	{
		global::System.Action action = this.closeListeners;
		global::System.Action previous;
		do
		{
			previous = action;
			action = global::System.Threading.Interlocked.CompareExchange<global::System.Action>(ref this.closeListeners, (global::System.Action)global::System.Delegate.Remove(previous, listener), action);
		}
		while (action != previous);
	}

	private void OnConfirm()
	{
		global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.UIButtonSelect));
		// Runs ApplySettingCommand with true injected, then hides the screen and blocks keyboard
		// shortcuts.
		this.CommandFactory.Build<global::ApplySettingCommand>().Inject(true).Execute();
		this.InputController.HideCurrentScreen();
		this.InputController.SetShortCutPolicy(global::ShortCutMode.NoKeyboardInputAllowed);
	}

	private void OnSkipTutorial()
	{
		global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.UIButtonSelect));
		// Runs StartupCommand2, then hides the screen and blocks keyboard shortcuts, in the same
		// way as OnConfirm.
		this.CommandFactory.Build<global::StartupCommand2>().Execute();
		this.InputController.HideCurrentScreen();
		this.InputController.SetShortCutPolicy(global::ShortCutMode.NoKeyboardInputAllowed);
	}

	/// <summary>
	/// Only hides the screen; the shortcut policy is left unchanged.
	/// </summary>
	private void OnCancel()
	{
		global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.UIButtonSelect));
		this.InputController.HideCurrentScreen();
	}

	private void OnTeleport()
	{
		global::Fabric.EventManager.Instance.PostEvent(global::AudioFabricEvent.Name(global::AudioFabricGameEvents.UIButtonSelect));
		// The regen tick is raised first; ApplyCommand runs only if hasTimeoutOccurred reports
		// true afterwards.
		this.TeleportController.RaiseRegenTick();
		if (this.TeleportController.hasTimeoutOccurred())
		{
			global::ApplyCommand applyCommand = this.CommandFactory.Build<global::ApplyCommand>();
			applyCommand.Execute();
		}
		this.InputController.HideCurrentScreen();
		// Running DelayedClose on the task runner lets this method return at once, while the
		// respawn tick fires 2.5 seconds after the screen is hidden.
		global::TaskRunner.Instance.Run(new global::System.Func<global::System.Collections.IEnumerator>(this.DelayedClose));
	}

	private global::System.Collections.IEnumerator DelayedClose()
	{
		yield return new global::Svelto.Tasks.Enumerators.WaitForSecondsEnumerator(2.5f);
		this.TeleportController.RaiseRespawnTick();
	}
}
