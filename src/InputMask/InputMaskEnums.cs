/*
 * Names the actions and axes for each category of user input. Every enum except UserInputCategory
 * ends with Count.
 */
namespace InputMask
{
	public enum BuildModeInputActions
	{
		PlaceCubeAction,
		RemoveCubeAction,
		MiddleClickSelectAction,
		ToggleLoadout,
		/// <summary>
		/// Count equals the number of members before it: 4 here, 6 for GUI shortcuts, 1 for
		/// simulation and 5 for world switching.
		/// </summary>
		Count,
	}

	public enum GUIShortcutInputAxis
	{
		QuitInputAxis,
		OpenCubeInventoryAxis,
		OpenCubeRecycylerAxis,
		OpenCubeForgeAxis,
		EnterPlanetDialogAxis,
		ToggleGarageSocialOrRobotShop,
		Count,
	}

	public enum SimulationInputAction
	{
		FireInSimulation,
		Count,
	}

	public enum UserInputCategory
	{
		BuildModeInputAxis,
		EditingInputAxis,
		GUIShortcutInputAxis,
		WorldSwitchingInputAxis,
		SimulationInputAxis,
	}

	public enum WorldSwitchingInputAxis
	{
		GotoSinglePlayerInputAxis,
		GoToTestModeInputAxis,
		GoToBuildModeInputAxis,
		GoToGarageInputAxis,
		GoToAnyMultiplayerMode,
		Count,
	}
}
