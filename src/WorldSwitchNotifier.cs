using System;
using Svelto.Tasks;

/// <summary>
/// Tells of the moves between the worlds (login, garage, battle): the mode, the listeners of a
/// change, and the tasks that a switch waits for.
/// </summary>
internal interface WorldSwitchNotifier
{
	WorldSwitchMode GetCurrentMode();
	ParallelTaskCollection GetTasks();
	void AddModeChangedListener(Action<WorldSwitchMode> onModeChanged);
	void RemoveModeChangedListener(Action<WorldSwitchMode> onModeChanged);
	/// <summary>
	/// The mode is committed before listeners hear of a switch, so a switch into a simulation
	/// leaves the garage.
	/// </summary>
	bool IsLeavingGarage() { return GetCurrentMode() == WorldSwitchMode.SimulationMP || GetCurrentMode() == WorldSwitchMode.SimulationSP; }
}
