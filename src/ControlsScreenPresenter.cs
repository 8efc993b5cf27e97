/*
 * Runs a controls-rebinding screen. Each time it is shown, it rebuilds the binding categories from
 * an InputBindingsBuilder and gives them to the ControlsScreen. A binding then changes in one of
 * two ways: an element name is picked directly on the screen, or a key capture starts that Tick
 * polls each frame until an input arrives. The click handler, Tick and the end/reset helpers share
 * the capture state (category, action index, flag), where -1 means no capture. Confirm saves and
 * refreshes the actions repository, Cancel reloads the saved data, and Reset restores the default
 * maps. OnFrameworkInitialized must run before GetSyncState, because it creates the builder and
 * the save manager.
 */
using System;
using System.Collections.Generic;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using Svelto.Utilities;

internal sealed class ControlsScreenPresenter : IHudState, ITickable, IWaitForFrameworkInitialization
{
	/// <summary>
	/// Both capture indices start at -1, the value that means no capture is in progress.
	/// </summary>
	public ControlsScreenPresenter()
	{
		this.categories = new Dictionary<int, ItemGroup2>();
		this.primaryNameMap = new Dictionary<string, string>();
		this.secondaryNameMap = new Dictionary<string, string>();
		this.captureCategory = -1;
		this.captureAction = -1;
	}

	[Inject]
	internal ScreenNavigator SettingsRepository
	{
		private get
		{
			return this.settingsRepository;
		}
		set
		{
			this.settingsRepository = value;
		}
	}

	[Inject]
	internal InputActionsRepository ActionsRepository
	{
		private get
		{
			return this.actionsRepository;
		}
		set
		{
			this.actionsRepository = value;
		}
	}

	public GuiScreens GetGuiScreen()
	{
		return GuiScreens.ControlsScreen;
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

	public bool IsThirdHudVisible()
	{
		return false;
	}

	public void SetOwner(bool interactable)
	{
	}

	public ScreenLayer GetScreenLayer()
	{
		return ScreenLayer.Default;
	}

	public void AddUpdateListener(Action listener)
	{
		this.updateListeners += listener;
	}

	public void RemoveUpdateListener(Action listener)
	{
		this.updateListeners -= listener;
	}

	/// <summary>
	/// Creates the save manager and the bindings builder, then loads. If no save file exists yet,
	/// it writes one immediately so later Load calls, such as on Cancel, have a file to read.
	/// </summary>
	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.saveData = new SaveDataManager();
		this.bindingsBuilder = new InputBindingsBuilder();
		this.saveData.Load();
		if (!this.saveData.HasSaveFile())
		{
			this.saveData.Save();
		}
	}

	public ScreenResult GetSyncState()
	{
		// The name maps are refetched on every show. They translate an element name picked on the
		// screen into the name that AssignElementByName expects, using the mouse map for the
		// Primary slot and the joystick map otherwise.
		this.primaryNameMap = this.bindingsBuilder.GetMouseNameMap();
		this.secondaryNameMap = this.bindingsBuilder.GetJoystickNameMap();
		// The second delegate handles a direct pick. It clears the action's existing element maps,
		// translates the name and assigns it. An unknown name falls back to the raw name and logs
		// an error. It then rebuilds, so the screen shows the new assignment.
		this.Screen.Show(new Action<int, int, InputAssignmentButton.AssignmentSlot>(this.OnAssignmentClicked), delegate(int categoryIndex, int actionIndex, InputAssignmentButton.AssignmentSlot slot, string elementName)
		{
			this.categories[categoryIndex].Items[actionIndex].DeleteElementMaps();
			string text = string.Empty;
			if (slot == InputAssignmentButton.AssignmentSlot.Primary)
			{
				if (!this.primaryNameMap.TryGetValue(elementName, out text))
				{
					text = elementName;
					Utility.Console.LogError(string.Format(StringLookup.Lookup(1458751294), elementName));
				}
			}
			else if (!this.secondaryNameMap.TryGetValue(elementName, out text))
			{
				text = elementName;
				Utility.Console.LogError(string.Format(StringLookup.Lookup(1458751255), elementName));
			}
			this.categories[categoryIndex].Items[actionIndex].AssignElementByName(text, InputBindingsBuilder.ToControllerType(slot));
			this.RefreshBindings();
		});
		// updateListeners starts as an empty delegate, so this call does nothing when no listener
		// was added.
		this.updateListeners();
		this.ResetCapture();
		// The controller listeners are added on show and removed in IsOwner. Removal works because
		// delegates built from the same instance and method compare equal.
		PlayerInputService.GetInstance().AddControllerConnectedListener(new Action(this.OnControllerConnected));
		PlayerInputService.GetInstance().AddControllerDisconnectedListener(new Action(this.OnControllerDisconnected));
		return ScreenResult.Ok;
	}

	/// <summary>
	/// Unregisters the controller listeners and hides the screen, then always returns true.
	/// </summary>
	public bool IsOwner()
	{
		PlayerInputService.GetInstance().RemoveControllerConnectedListener(new Action(this.OnControllerConnected));
		PlayerInputService.GetInstance().RemoveControllerDisconnectedListener(new Action(this.OnControllerDisconnected));
		this.Screen.Hide();
		return true;
	}

	public bool IsSynced()
	{
		// Returns false when no ControlsScreen is assigned; otherwise it reports the screen's own
		// active state.
		return !(this.Screen == null) && this.Screen.IsActive();
	}

	/// <summary>
	/// A controller change cancels any capture in progress and repopulates the screen.
	/// </summary>
	private void OnControllerConnected()
	{
		this.EndKeyCapture();
		this.RefreshBindings();
	}

	private void OnControllerDisconnected()
	{
		this.EndKeyCapture();
		this.RefreshBindings();
	}

	/// <summary>
	/// Clears the capture state without touching the press-any-key dialog, then repopulates.
	/// </summary>
	private void ResetCapture()
	{
		this.captureCategory = -1;
		this.captureAction = -1;
		this.isCapturing = false;
		this.RefreshBindings();
	}

	/// <summary>
	/// Replaces the categories dictionary with a fresh build. The category and action indices that
	/// the screen passes back index into this latest build.
	/// </summary>
	private void RefreshBindings()
	{
		this.categories = this.bindingsBuilder.BuildCategories();
		FasterList<string> mouseAxes = this.bindingsBuilder.GetMouseAxisNames();
		FasterList<string> mouseButtons = this.bindingsBuilder.GetMouseButtonNames();
		FasterList<string> joystickAxes = this.bindingsBuilder.GetJoystickAxisNames();
		FasterList<string> joystickButtons = this.bindingsBuilder.GetJoystickButtonNames();
		this.Screen.Populate(this.categories, mouseAxes, joystickAxes, mouseButtons, joystickButtons);
	}

	/// <summary>
	/// Ignores the click while a capture is already running, and also for actions whose binding has
	/// no controller map.
	/// </summary>
	private void OnAssignmentClicked(int categoryIndex, int actionIndex, InputAssignmentButton.AssignmentSlot slot)
	{
		if (this.isCapturing)
		{
			return;
		}
		ActionElementBinding binding = this.categories[categoryIndex].Items[actionIndex];
		if (!binding.HasControllerMap())
		{
			return;
		}
		this.BeginKeyCapture(categoryIndex, actionIndex, slot);
	}

	public void HandleButton(ButtonType buttonType)
	{
		switch (buttonType)
		{
		// Confirm persists the edits, then refreshes the actions repository so it picks up the
		// saved bindings.
		case ButtonType.Confirm:
			this.saveData.Save();
			this.ActionsRepository.Refresh();
			this.SettingsRepository.HideCurrentScreen(true);
			break;
		// Cancel reloads from the save file, which discards any edits made since the last save.
		case ButtonType.Cancel:
			this.saveData.Load();
			this.SettingsRepository.HideCurrentScreen(true);
			break;
		// Reset keeps the screen open and repopulates it with the default maps.
		case ButtonType.Reset:
			this.saveData.ResetToDefaultMaps();
			this.ActionsRepository.Refresh();
			this.RefreshBindings();
			break;
		}
	}

	/// <summary>
	/// Creates a PollingAssignment for the slot's controller type, records which action is being
	/// captured and shows the press-any-key dialog.
	/// </summary>
	public void BeginKeyCapture(int categoryIndex, int actionIndex, InputAssignmentButton.AssignmentSlot slot)
	{
		this.pollingAssignment = new PollingAssignment(InputBindingsBuilder.ToControllerType(slot));
		this.captureCategory = categoryIndex;
		this.captureAction = actionIndex;
		this.isCapturing = true;
		this.Screen.SetPressAnyKeyDialogActive(true);
	}

	public void Tick(float deltaTime)
	{
		if (!this.isCapturing)
		{
			return;
		}
		this.PollCapture(deltaTime);
	}

	private void PollCapture(float deltaTime)
	{
		// Applies the captured input once PollInput returns true. Until then, capture continues on
		// the next Tick.
		if (this.pollingAssignment.PollInput())
		{
			this.ApplyCapturedInput();
		}
	}

	private void ApplyCapturedInput()
	{
		// Deletes the old maps first, so the action ends up bound only to the newly polled
		// element.
		this.categories[this.captureCategory].Items[this.captureAction].DeleteElementMaps();
		this.categories[this.captureCategory].Items[this.captureAction].AssignPolledElement(this.pollingAssignment);
		this.EndKeyCapture();
		this.RefreshBindings();
	}

	private void EndKeyCapture()
	{
		this.captureCategory = -1;
		this.captureAction = -1;
		this.isCapturing = false;
		this.Screen.SetPressAnyKeyDialogActive(false);
	}

	private ScreenNavigator settingsRepository;

	private InputActionsRepository actionsRepository;

	/// <summary>
	/// Must be assigned before the screen is shown, since GetSyncState, IsOwner and the capture
	/// helpers dereference it without a check.
	/// </summary>
	public ControlsScreen Screen;

	private Action updateListeners = delegate
	{
	};

	private Dictionary<int, ItemGroup2> categories;

	private Dictionary<string, string> primaryNameMap;

	private Dictionary<string, string> secondaryNameMap;

	private int captureCategory;

	private int captureAction;

	private bool isCapturing;

	private ISaveDataManager saveData;

	private InputBindingsBuilder bindingsBuilder;

	private PollingAssignment pollingAssignment;
}
