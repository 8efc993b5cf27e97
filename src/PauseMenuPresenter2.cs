/*
 * Serves as the IHudState for the PauseMenu screen. The screen manager calls GetSyncState to try
 * opening it, IsSynced to check whether its widget is active, and IsOwner to hide it. Its fixed
 * answers place it on the PauseMenu layer with the OnlyEsc shortcut mode and the first HUD
 * visible. HandleButton routes Confirm, Cancel and Teleport clicks; each posts a UI select sound
 * and toggles the current screen, which closes the menu.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Tasks;
using Svelto.Tasks.Enumerators;
using UnityEngine;

internal sealed class PauseMenuPresenter2 : IHudState, GameContextRoot, Svelto.ES.Legacy.IComponent
{
	public PauseMenuPresenter2(WeaponObservable weaponObservable)
	{
		// Starting from NoOp lets GetSyncState invoke onOpened before any listener is added.
		this.onOpened = new Action(PauseMenuPresenter2.NoOp);
		this.weaponObservable = weaponObservable;
	}

	[Inject]
	public Svelto.Command.ICommandFactory CommandFactory
	{
		private get
		{
			return this.commandFactory;
		}
		set
		{
			this.commandFactory = value;
		}
	}

	[Inject]
	public IPlayerSession PlayerSession
	{
		private get
		{
			return this.playerSession;
		}
		set
		{
			this.playerSession = value;
		}
	}

	[Inject]
	public ScreenNavigator2 GuiInput
	{
		private get
		{
			return this.guiInput;
		}
		set
		{
			this.guiInput = value;
		}
	}

	[Inject]
	public TargetLockTracker PlayerRegistry
	{
		private get
		{
			return this.playerRegistry;
		}
		set
		{
			this.playerRegistry = value;
		}
	}

	[Inject]
	public TargetIdIndex TargetingService
	{
		private get
		{
			return this.targetingService;
		}
		set
		{
			this.targetingService = value;
		}
	}

	[Inject]
	public LobbyCountdownTicker PlayerStatus
	{
		private get
		{
			return this.playerStatus;
		}
		set
		{
			this.playerStatus = value;
		}
	}

	[Inject]
	public WeaponsStartup MatchExit
	{
		private get
		{
			return this.matchExit;
		}
		set
		{
			this.matchExit = value;
		}
	}

	[Inject]
	public GameStateHolder GameStateController
	{
		private get
		{
			return this.gameStateController;
		}
		set
		{
			this.gameStateController = value;
		}
	}

	/// <summary>
	/// Returning false keeps this screen among those that HideAllScreens and HideOpenScreens hide.
	/// </summary>
	public bool IsThirdHudVisible()
	{
		return false;
	}

	public void SetPauseMenu(PauseMenuWidgetSimulation pauseMenu)
	{
		this.pauseMenu = pauseMenu;
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.PauseMenu;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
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

	public void SetOwner(bool focused)
	{
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.PauseMenu;
	}

	/// <summary>
	/// Has side effects. Only when IsTestMode is true and the targeting service holds a Player
	/// target for the local target id does it show the widget and fire onOpened before returning
	/// Opening. Otherwise nothing is shown, and NoOpening makes the manager report the screen as
	/// blocked.
	/// </summary>
	public ScreenResult GetSyncState()
	{
		if (this.PlayerStatus.IsTestMode() && this.TargetingService.HasTarget(Simulation.Hardware.Weapons.TargetType.Player, this.PlayerRegistry.GetLocalTargetId()))
		{
			this.pauseMenu.Show(PauseMenuWidgetSimulation.ShowMode.ShowPauseMenu);
			this.onOpened();
			return ScreenResult.Opening;
		}
		return ScreenResult.NoOpening;
	}

	/// <summary>
	/// Always hides the widget and reports success, so this screen never makes HideAllScreens stop
	/// early.
	/// </summary>
	public bool IsOwner()
	{
		this.pauseMenu.Hide();
		return true;
	}

	/// <summary>
	/// Counts as open only when a widget is registered and active; before RegisterWidget the menu
	/// is closed.
	/// </summary>
	public bool IsSynced()
	{
		return !(this.pauseMenu == null) && this.pauseMenu.IsActive();
	}

	public void RegisterWidget(IGuiWidget widget)
	{
		// The as-cast stores null for a widget of any other type, which makes IsSynced report
		// closed.
		this.SetPauseMenu((object)widget as PauseMenuWidgetSimulation);
	}

	public void HandleButton(ButtonType button)
	{
		if (button == ButtonType.Confirm)
		{
			this.OnConfirmClicked();
			return;
		}
		if (button == ButtonType.Cancel)
		{
			this.OnCancelClicked();
			return;
		}
		if (button == ButtonType.Teleport)
		{
			this.OnTeleportClicked();
		}
	}

	/// <summary>
	/// AddHiddenListener and RemoveHiddenListener subscribe to onOpened, which fires from
	/// GetSyncState when the menu is shown. The compare-and-swap loop retries so that concurrent
	/// changes are not lost.
	/// </summary>
	public void AddHiddenListener(Action listener)
	{
		Action action = this.onOpened;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action>(ref this.onOpened, (Action)Delegate.Combine(action2, listener), action);
		}
		while (action != action2);
	}

	public void RemoveHiddenListener(Action listener)
	{
		Action action = this.onOpened;
		Action action2;
		do
		{
			action2 = action;
			action = Interlocked.CompareExchange<Action>(ref this.onOpened, (Action)Delegate.Remove(action2, listener), action);
		}
		while (action != action2);
	}

	private void OnCancelClicked()
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		this.GuiInput.ToggleCurrentScreen();
	}

	/// <summary>
	/// Sets the game state to Leave and runs ApplySettingCommand with true before closing the menu;
	/// the weapon dispatch and MarkReady follow the close.
	/// </summary>
	private void OnConfirmClicked()
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		this.GameStateController.Set(Simulation.GameStateResult.Leave);
		this.CommandFactory.Build<ApplySettingCommand>().Inject(true).Execute();
		this.GuiInput.ToggleCurrentScreen();
		this.weaponObservable.Dispatch();
		this.MatchExit.MarkReady();
	}

	private void OnTeleportClicked()
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		// Runs before hasTimeoutOccurred is checked; only a reported timeout builds and runs an
		// ApplyCommand.
		this.PlayerSession.RaiseRegenTick();
		if (this.PlayerSession.hasTimeoutOccurred())
		{
			ApplyCommand command = this.CommandFactory.Build<ApplyCommand>();
			command.Execute();
		}
		this.GuiInput.ToggleCurrentScreen();
		// RaiseRespawnTick runs 2.5 seconds later on the task runner, not on this call stack.
		TaskRunner.Instance.Run(new Func<IEnumerator>(this.DelayedHide));
	}

	/// <summary>
	/// PlayerSession is read after the wait, so whichever session is injected at that moment
	/// receives the tick.
	/// </summary>
	private IEnumerator DelayedHide()
	{
		yield return new WaitForSecondsEnumerator(2.5f);
		this.PlayerSession.RaiseRespawnTick();
	}

	private static void NoOp()
	{
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Svelto.Command.ICommandFactory commandFactory;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IPlayerSession playerSession;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ScreenNavigator2 guiInput;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetLockTracker playerRegistry;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private TargetIdIndex targetingService;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private LobbyCountdownTicker playerStatus;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private WeaponsStartup matchExit;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private GameStateHolder gameStateController;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Action onOpened;

	private WeaponObservable weaponObservable;

	private PauseMenuWidgetSimulation pauseMenu;
}
