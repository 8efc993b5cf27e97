/*
 * Presents the in-game pause menu as a popup screen that lets only Esc through as a shortcut.
 * GetSyncState shows the widget and IsOwner hides it. HandleButton routes clicks to the leave,
 * cancel, self-destruct and self-destruct-confirm handlers. A widget must first be supplied
 * through RegisterWidget or SetMenuWidget, because those paths use it directly. After injection,
 * EnableSelfDestructButtons is passed to SceneEvents.jic, and it is passed to SceneEvents.jid when
 * the framework is destroyed.
 */
using System;
using System.Collections;
using RCNetwork.Events;

internal sealed class PauseMenuPresenter : IHudState, GameContextRoot, Svelto.IoC.IInitialize, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Starts as an empty delegate so GetSyncState can invoke it without a null check.
	/// </summary>
	private Action _closeListeners = delegate
	{
	};

	/// <summary>
	/// Supplied through the constructor; it is dispatched only when a confirmed self-destruct finds
	/// that the session timeout has occurred.
	/// </summary>
	private WeaponObservable _weaponObservable;

	private PauseMenuWidgetSimulation _widget;

	[Svelto.IoC.Inject]
	public Svelto.Command.ICommandFactory CommandFactory { private get; set; }

	[Svelto.IoC.Inject]
	public IPlayerSession GameSession { private get; set; }

	[Svelto.IoC.Inject]
	public ScreenNavigator2 ScreenManager { private get; set; }

	[Svelto.IoC.Inject]
	public WeaponTargetMap InputService { private get; set; }

	[Svelto.IoC.Inject]
	public TargetIdIndex TargetingService { private get; set; }

	[Svelto.IoC.Inject]
	public TargetLockTracker PlayerState { private get; set; }

	[Svelto.IoC.Inject]
	public ConfigProvider SceneEvents { private get; set; }

	[Svelto.IoC.Inject]
	public INetworkCommandDispatcher NetworkEvents { private get; set; }

	[Svelto.IoC.Inject]
	public GameStateHolder GameStateService { private get; set; }

	public PauseMenuPresenter(WeaponObservable weaponObservable)
	{
		this._weaponObservable = weaponObservable;
	}

	public void SetMenuWidget(PauseMenuWidgetSimulation widget)
	{
		_widget = widget;
	}

	void Svelto.IoC.IInitialize.OnDependenciesInjected()
	{
		SceneEvents.jic(EnableSelfDestructButtons);
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		SceneEvents.jid(EnableSelfDestructButtons);
	}

	private void EnableSelfDestructButtons()
	{
		// Sets isEnabled on each classic self-destruct button of the current widget, so _widget
		// must already be set when this runs.
		global::UIButton[] selfDestructClassicButtons = _widget.selfDestructClassicButtons;
		for (int i = 0; i < selfDestructClassicButtons.Length; i++)
		{
			selfDestructClassicButtons[i].isEnabled = true;
		}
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

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Popup;
	}

	public bool IsFirstHudVisible()
	{
		return true;
	}

	public bool IsSecondHudVisible()
	{
		return false;
	}

	public void SetOwner(bool value)
	{
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public ScreenResult GetSyncState()
	{
		// The widget screen is chosen by whether the local player's id is registered as a Player
		// target: _7 if it is, otherwise _3.
		if (TargetingService.HasTarget(Simulation.Hardware.Weapons.TargetType.Player, PlayerState.GetLocalTargetId()))
		{
			_widget.Show(PauseMenuWidgetSimulation.PauseMenuScreen._7);
		}
		else
		{
			_widget.Show(PauseMenuWidgetSimulation.PauseMenuScreen._3);
		}
		// Close listeners run each time the menu is shown here. IsOwner, which hides the menu,
		// does not call them.
		_closeListeners();
		return ScreenResult.Shown;
	}

	public bool IsOwner()
	{
		// Hides the widget and always returns true.
		_widget.Hide();
		return true;
	}

	public bool IsSynced()
	{
		// Reports false until a widget is registered, and the widget's active state after that.
		if (_widget == null)
		{
			return false;
		}
		return _widget.IsActive();
	}

	public void RegisterWidget(IGuiWidget widget)
	{
		// The as cast yields null for any other widget type, which leaves IsSynced returning
		// false.
		SetMenuWidget(widget as PauseMenuWidgetSimulation);
	}

	public void HandleButton(ButtonType buttonType)
	{
		if (buttonType == ButtonType.Confirm)
		{
			OnLeaveConfirmed();
		}
		else if (buttonType == ButtonType.Cancel)
		{
			OnCancel();
		}
		else if (buttonType == ButtonType.Teleport)
		{
			// The Teleport button opens the self-destruct confirmation dialog. Button types other
			// than these four are ignored.
			OnSelfDestruct();
		}
		else if (buttonType == ButtonType.SelfDestructConfirm)
		{
			OnSelfDestructConfirmed();
		}
	}

	public void AddCloseListener(Action listener)
	{
		Action action = _closeListeners;
		Action value;
		do
		{
			value = action;
			action = System.Threading.Interlocked.CompareExchange(ref _closeListeners, (Action)Delegate.Combine(value, listener), action);
		}
		while (action != value);
	}

	public void RemoveCloseListener(Action listener)
	{
		Action action = _closeListeners;
		Action value;
		do
		{
			value = action;
			action = System.Threading.Interlocked.CompareExchange(ref _closeListeners, (Action)Delegate.Remove(value, listener), action);
		}
		while (action != value);
	}

	private void OnCancel()
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		ScreenManager.HideCurrentScreen();
	}

	private void OnSelfDestruct()
	{
		_widget.ShowClassicConfirmSelfDestructDialog(true);
	}

	private void OnSelfDestructConfirmed()
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		// The regen tick is raised first. Only if the session reports a timeout are the weapon
		// observable dispatched and SelfDestructCommand executed. The screen is hidden and
		// DelayedExit is scheduled in every case.
		GameSession.RaiseRegenTick();
		if (GameSession.hasTimeoutOccurred())
		{
			_weaponObservable.Dispatch();
			CommandFactory.Build<SelfDestructCommand>().Execute();
		}
		ScreenManager.HideCurrentScreen();
		TaskRunner.Instance.Run(new Func<IEnumerator>(DelayedExit));
	}

	private IEnumerator DelayedExit()
	{
		// Waits 2.5 seconds after the confirmation before raising the respawn tick.
		yield return new Svelto.Tasks.Enumerators.WaitForSecondsEnumerator(2.5f);
		GameSession.RaiseRespawnTick();
	}

	private void OnLeaveConfirmed()
	{
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		// The game state is set to Leave before the settings command runs and the screen closes.
		// ClientDisconnecting, carrying the local target id, is sent last.
		GameStateService.Set(Simulation.GameStateResult.Leave);
		CommandFactory.Build<ApplySettingCommand>().Inject(true).Execute();
		ScreenManager.HideCurrentScreen();
		NetworkEvents.DispatchCommandOne(NetworkEvent.ClientDisconnecting, new ByteValueSerializer(PlayerState.GetLocalTargetId()));
	}
}
