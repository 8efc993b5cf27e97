/*
 * Runs the pause menu as a HUD screen. Once dependencies are injected, it registers OnReady with
 * Events, and GetSyncState returns Deferred until that callback fires. When it is shown, it picks
 * the alive or dead menu, invokes every listener added through AddCloseListener and pauses the
 * game. IsOwner hides the widget and unpauses. A widget must be registered before the menu is
 * shown, or GetSyncState has no widget to show. Confirm leaves the match, Cancel only hides the
 * screen, and Teleport runs ApplyCommand.
 */
using System;
using Fabric;
using Simulation;
using Simulation.Hardware.Weapons;
using Simulation.UI;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine;

internal sealed class PauseMenuController : IHudState, GameContextRoot, IInitialize, IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent
{
	[Inject]
	public FlagHandlerBase PauseState { private get; set; }

	[Inject]
	public ICommandFactory CommandFactory { private get; set; }

	[Inject]
	public ScreenNavigator2 ScreenManager { private get; set; }

	[Inject]
	public WeaponTargetMap Navigation { private get; set; }

	[Inject]
	public TargetIdIndex TeamSelector { private get; set; }

	[Inject]
	public TargetLockTracker TeamRegistry { private get; set; }

	[Inject]
	public WeaponsStartup MatchController { private get; set; }

	[Inject]
	public ConfigProvider Events { private get; set; }

	[Inject]
	public GameStateHolder GameStateSetter { private get; set; }

	public void SetMenuWidget(PauseMenuWidgetSimulation widget)
	{
		this._menuWidget = widget;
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

	public void SetOwner(bool value)
	{
	}

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Normal;
	}

	public void OnDependenciesInjected()
	{
		this.Events.jic(new Action(this.OnReady));
	}

	/// <summary>
	/// Removes the same handler that OnDependenciesInjected added, so Events no longer calls into a
	/// destroyed controller.
	/// </summary>
	public void OnFrameworkDestroyed()
	{
		this.Events.jid(new Action(this.OnReady));
	}

	public ScreenResult GetSyncState()
	{
		if (!this._isReady)
		{
			return ScreenResult.Deferred;
		}
		// The local player counts as alive while TeamSelector holds a Player target under the
		// local id from TeamRegistry.
		if (this.TeamSelector.HasTarget(TargetType.Player, this.TeamRegistry.GetLocalTargetId()))
		{
			this._menuWidget.Show(PauseMenuWidgetSimulation.PauseMenuScreen.Alive);
		}
		else
		{
			this._menuWidget.Show(PauseMenuWidgetSimulation.PauseMenuScreen.Dead);
		}
		this._listeners();
		this.PauseState.SetPaused(true);
		return ScreenResult.Shown;
	}

	public bool IsOwner()
	{
		this._menuWidget.Hide();
		this.PauseState.SetPaused(false);
		return true;
	}

	/// <summary>
	/// False until a widget is registered, and false while the registered widget is inactive.
	/// </summary>
	public bool IsSynced()
	{
		return !(this._menuWidget == null) && this._menuWidget.IsActive();
	}

	/// <summary>
	/// A widget of another type gives null through the cast, and IsSynced then reports false.
	/// </summary>
	public void RegisterWidget(IGuiWidget widget)
	{
		this.SetMenuWidget((widget as PauseMenuWidgetSimulation));
	}

	public void HandleButton(ButtonType button)
	{
		if (button == ButtonType.Confirm)
		{
			this.OnConfirm();
		}
		else if (button == ButtonType.Cancel)
		{
			this.OnCancel();
		}
		else if (button == ButtonType.Teleport)
		{
			this.OnTeleport();
		}
	}

	/// <summary>
	/// This is a lock-free update. The combined delegate is written only if the field still holds
	/// the value that was read, and otherwise the loop retries with the newer value.
	/// </summary>
	public void AddCloseListener(Action listener)
	{
		Action current = this._listeners;
		Action previous;
		do
		{
			previous = current;
			current = global::System.Threading.Interlocked.CompareExchange<Action>(ref this._listeners, (Action)Delegate.Combine(previous, listener), current);
		}
		while (current != previous);
	}

	/// <summary>
	/// Uses the same compare-and-retry loop as AddCloseListener. The initial empty delegate is
	/// never removed here, so the field stays non-null and can be invoked without a null check.
	/// </summary>
	public void RemoveCloseListener(Action listener)
	{
		Action current = this._listeners;
		Action previous;
		do
		{
			previous = current;
			current = global::System.Threading.Interlocked.CompareExchange<Action>(ref this._listeners, (Action)Delegate.Remove(previous, listener), current);
		}
		while (current != previous);
	}

	/// <summary>
	/// Marks the game state as Leave and applies the setting command with true before hiding the
	/// screen. It then blocks keyboard shortcuts and marks the match controller ready.
	/// </summary>
	private void OnConfirm()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		this.GameStateSetter.Set(GameStateResult.Leave);
		this.CommandFactory.Build<ApplySettingCommand>().Inject(true).Execute();
		this.ScreenManager.HideCurrentScreen();
		this.ScreenManager.SetShortCutPolicy(ShortCutMode.NoKeyboardInputAllowed);
		this.MatchController.MarkReady();
	}

	private void OnCancel()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		this.ScreenManager.HideCurrentScreen();
	}

	private void OnTeleport()
	{
		EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIButtonSelect));
		ApplyCommand applyCommand = this.CommandFactory.Build<ApplyCommand>();
		applyCommand.Execute();
		// Hides only if the pause menu is still the current screen after the command runs, so it
		// never hides a different screen.
		if (this.ScreenManager.GetCurrentScreen() == this.GetGuiScreen())
		{
			this.ScreenManager.HideCurrentScreen();
		}
	}

	private void OnReady()
	{
		this._isReady = true;
	}

	private Action _listeners = delegate { };

	private PauseMenuWidgetSimulation _menuWidget;

	private bool _isReady;
}
