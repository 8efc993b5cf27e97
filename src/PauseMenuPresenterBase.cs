/*
 * Drives the battle pause menu: it reports fixed screen settings, binds to the registered pause
 * widget, and turns each button press into game-state changes, commands and screen toggles.
 * Services arrive through injected setter properties. The three protected fields are filled the
 * same way, so subclasses can read the cooldown tracker, player info and surrender settings when
 * they build their cooldown screen. HandleButton relies on every injected property being set
 * before the first press. The surrender path hands over to the subclass's ShowCooldown while
 * SurrenderTimer reports progress above zero.
 */
using System;
using System.Collections;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using Svelto.Tasks.Enumerators;

/// <summary>
/// Pause menu of a battle where surrender is possible. Each game mode's subclass decides whether
/// the menu opens on its surrender cooldown screen (GetSyncState) and which cooldown note it
/// shows when a surrender is asked while the cooldown applies (ShowCooldown).
/// </summary>
internal abstract class PauseMenuPresenterBase : IHudState, GameContextRoot, Svelto.ES.Legacy.IComponent
{
	protected PauseMenuWidgetSimulation pauseMenuWidget;

	protected TargetIdIndex cooldownTracker;

	protected TargetLockTracker playerInfo;

	protected LobbyCountdownTicker surrenderSettings;

	/// <summary>
	/// Kept from construction and dispatched only when the player confirms leaving.
	/// </summary>
	private WeaponObservable weaponObservable;

	protected PauseMenuPresenterBase(WeaponObservable weaponObservable)
	{
		this.weaponObservable = weaponObservable;
	}

	[Inject]
	public Svelto.Command.ICommandFactory CommandFactory { private get; set; }

	[Inject]
	public IPlayerSession PlayerSession { private get; set; }

	[Inject]
	public ScreenNavigator2 GuiInput { private get; set; }

	[Inject]
	public GameStateHolder GameStateController { private get; set; }

	[Inject]
	public WeaponsStartup MatchExit { private get; set; }

	[Inject]
	public TargetIdIndex CooldownTracker { set { cooldownTracker = value; } }

	[Inject]
	public TargetLockTracker PlayerInfo { set { playerInfo = value; } }

	[Inject]
	public LobbyCountdownTicker SurrenderSettings { set { surrenderSettings = value; } }

	[Inject]
	public ProgressTimer SurrenderTimer { private get; set; }

	public abstract void ShowCooldown();

	public abstract ScreenResult GetSyncState();

	public GuiScreens GetGuiScreen() { return GuiScreens.PauseMenu; }

	public TopBarStyle GetTopBarStyle() { return TopBarStyle.OffScreen; }

	public ShortCutMode GetShortCutMode() { return ShortCutMode.OnlyEsc; }

	public ScreenLayer GetScreenLayer() { return ScreenLayer.PauseMenu; }

	public bool IsFirstHudVisible() { return true; }

	public bool IsSecondHudVisible() { return false; }

	public bool IsThirdHudVisible() { return false; }

	public void SetOwner(bool isOwner) { }

	public bool IsOwner()
	{
		pauseMenuWidget.Hide();
		return true;
	}

	public bool IsSynced()
	{
		// False until a PauseMenuWidgetSimulation has been registered and is active.
		return pauseMenuWidget != null && pauseMenuWidget.IsActive();
	}

	public void RegisterWidget(IGuiWidget widget)
	{
		// The as cast leaves the field null for a widget of any other type, so IsSynced then
		// reports false.
		pauseMenuWidget = widget as PauseMenuWidgetSimulation;
	}

	public void HandleButton(ButtonType buttonType)
	{
		// The select sound plays for every button, including a button type that matches none of
		// the branches below.
		Fabric.EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		if (buttonType == ButtonType.Confirm)
		{
			// Confirm leaves the match in this order: the leave result is set, the setting command
			// runs with true, the screen closes, observers are notified and the exit is marked
			// ready.
			GameStateController.Set(Simulation.GameStateResult.Leave);
			CommandFactory.Build<ApplySettingCommand>().Inject(true).Execute();
			GuiInput.ToggleCurrentScreen();
			weaponObservable.Dispatch();
			MatchExit.MarkReady();
		}
		else if (buttonType == ButtonType.Cancel)
		{
			GuiInput.ToggleCurrentScreen();
		}
		else if (buttonType == ButtonType.Teleport)
		{
			PlayerSession.RaiseRegenTick();
			if (PlayerSession.hasTimeoutOccurred())
			{
				// ApplyCommand runs only when the session reports a timeout after the regen tick.
				CommandFactory.Build<ApplyCommand>().Execute();
			}
			GuiInput.ToggleCurrentScreen();
			// The respawn tick is raised later by DelayedRespawnTick, so the screen has already
			// closed when it fires.
			TaskRunner.Instance.Run(new Func<IEnumerator>(DelayedRespawnTick));
		}
		else if (buttonType == ButtonType.Surrender)
		{
			// While the surrender's cooldown counts down the subclass's note is shown in place of the
			// request.
			if (SurrenderTimer.GetProgress() > 0)
			{
				ShowCooldown();
				return;
			}
			// The surrender request names the local player's target id.
			CommandFactory.Build<SurrenderCommand>().Inject(playerInfo.GetLocalTargetId()).Execute();
			GuiInput.ToggleCurrentScreen();
		}
	}

	private IEnumerator DelayedRespawnTick()
	{
		// Waits 2.5 seconds before raising the respawn tick, as a coroutine run by TaskRunner.
		yield return new WaitForSecondsEnumerator(2.5f);
		PlayerSession.RaiseRespawnTick();
	}
}
