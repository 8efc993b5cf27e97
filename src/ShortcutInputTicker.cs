using Svelto.Command;
using Svelto.IoC;
using Svelto.Ticker.Legacy;
using UnityEngine;

/// <summary>
/// Engine that polls for input shortcut commands and triggers display or action.  This Class should be constructed
/// in situations where we still want to use the shortcut commands but don't need the rest of the GUI input functionality.
/// </summary>
sealed class ShortcutInputTicker : ITickable, ITickableBase
{
	IInputMaskService _inputService;
	ICommandFactory _CommandFactory;
	ScreenNavigator _screenNavigator;

	#region properties

	/// <summary>
	/// Sets the input service
	/// </summary>
	[Inject]
	internal IInputMaskService InputService
	{
		private get { return _inputService; }
		set { _inputService = value; }
	}

	/// <summary>
	/// The command factory used for executing commands
	/// </summary>
	[Inject]
	internal ICommandFactory CommandFactory
	{
		private get { return _CommandFactory; }
		set { _CommandFactory = value; }
	}

	#endregion

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="screenNavigator">screen navigator</param>
	public ShortcutInputTicker( ScreenNavigator screenNavigator )
	{
		// The navigator supplies both the shortcut mode and the screen actions; it must be
		// non-null before the first Tick.
		_screenNavigator = screenNavigator;
	}

	#region public methods

	/// <summary>
	/// Determines display of shortcuts and calls display functions based on input
	/// </summary>
	/// <param name="deltaTime">unused for this class</param>
	public void Tick(float deltaTime)
	{
		// Check what kind of shortcuts should be generally considered
		ShortCutMode shortCutMode = _screenNavigator.GetShortCutMode();

		// don't do anything if the shortcut function is turned off.
		if (shortCutMode != ShortCutMode.NoKeyboardInputAllowed)
		{
			// Any key at all closes the pause screen outright here, so no other shortcut is
			// checked in this mode; the screen-specific branches below still run in the same tick.
			if (shortCutMode == ShortCutMode.AnyKeyClear)
			{
				// check for any key if we totally close the pause screen
				if (Input.anyKeyDown)
				{
					_screenNavigator.HideCurrentScreen(true);
				}
			}
			else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458754174)) && shortCutMode != ShortCutMode.AllExceptEsc && _inputService.IsAllowed(InputMask.UserInputCategory.GUIShortcutInputAxis, 0))
			{
				// Escape is ignored in AllExceptEsc mode and when the input mask blocks shortcut
				// index 0.
				_screenNavigator.TogglePauseMenu();
			}

			// Only one of Inventory, Recycler or Forge opens per tick; the else-if chain gives
			// Inventory priority if several buttons go down together.
			if (shortCutMode == ShortCutMode.BuildShortCuts || shortCutMode == ShortCutMode.AllShortCuts || shortCutMode == ShortCutMode.OnlyGUINoSwitching || shortCutMode == ShortCutMode.AllExceptEsc)
			{
				// Check for Inventory screen shortcut
				if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458759143)))
				{
					// Each shortcut has its own mask index (1 to 5), so a screen can be blocked on
					// its own without disabling the others.
					if (_inputService.IsAllowed(InputMask.UserInputCategory.GUIShortcutInputAxis, 1))
					{
						_screenNavigator.ShowScreen(GuiScreens.InventoryScreen);
					}
				}
				else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458759127))) // Check for Recycler screen shortcut
				{
					if (_inputService.IsAllowed(InputMask.UserInputCategory.GUIShortcutInputAxis, 2))
					{
						_screenNavigator.ShowScreen(GuiScreens.RecyclerScreen);
					}
				}
				else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758971))) // Check for Forge screen shortcut
				{
					if (_inputService.IsAllowed(InputMask.UserInputCategory.GUIShortcutInputAxis, 3))
					{
						_screenNavigator.ShowScreen(GuiScreens.ForgeScreen);
					}
				}
			}

			// BuildShortCuts is left out here, so in that mode only the build-related screens can
			// open.
			if (shortCutMode == ShortCutMode.AllShortCuts || shortCutMode == ShortCutMode.OnlyGUINoSwitching || shortCutMode == ShortCutMode.AllExceptEsc)
			{
				// Check for custom game shortcut
				if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758943)))
				{
					if (_inputService.IsAllowed(InputMask.UserInputCategory.GUIShortcutInputAxis, 4))
					{
						// Custom games open through a command rather than the navigator, so it
						// goes through the injected factory.
						_CommandFactory.Build<CustomGameNavigationCommand>().Execute();
					}
				}
				// Check for Garage menu shortcut
				else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758954)))
				{
					if (_inputService.IsAllowed(InputMask.UserInputCategory.GUIShortcutInputAxis, 5))
					{
						_screenNavigator.ShowScreen(GuiScreens.Garage);
					}
				}
				// Check for shopping/robotshop shortcut
				else if (PlayerInputService.GetInstance().IsButtonDownByName(StringLookup.Lookup(1458758913)))
				{
					// This shares mask index 5 with the Garage shortcut, so masking one also masks
					// the other.
					if (_inputService.IsAllowed(InputMask.UserInputCategory.GUIShortcutInputAxis, 5))
					{
						_screenNavigator.ShowScreen(GuiScreens.RobotShop);
					}
				}
			}
		}
	}

	#endregion
}
