using Svelto.ES.Legacy;
using UnityEngine;

/// <summary>
/// The panel of ping buttons on the minimap: one button for each ping type, the selector shown
/// where the player points, and the bar of the ping cooldown.
/// </summary>
internal interface PingButtonPanel : IComponent
{
	void SetProgressBarValue(float value);
	void SetPingSelectorActive(bool active);
	void SetPingSelectorPosition(Vector3 position);
	void SetPingSelectorScale(float scale);
	void SetButtonsEnabledOfType(Simulation.PingType type, bool enabled);
	bool GetButtonsEnabledOfType(Simulation.PingType type);
	UIButtonColor.State GetStateButtonsOfType(Simulation.PingType type);
	void SetStateButtonsOfType(Simulation.PingType type, UIButtonColor.State state);
	void SetHoverButtonScalerOfType(Simulation.PingType type, bool hovered);
	Simulation.PingType GetSelectedPingType();
	void SetSelectedPingType(Simulation.PingType type);
}
