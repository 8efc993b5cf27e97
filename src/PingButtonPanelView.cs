using UnityEngine;

/// <summary>
/// The minimap's ping panel on screen: a button a ping type (move here, going here, danger, in the
/// order of their types), the selector shown where the player points, and the bar of the ping
/// cooldown; it keeps the ping type chosen with its buttons (UNKNOWN for none).
/// </summary>
internal sealed class PingButtonPanelView : MonoBehaviour, PingButtonPanel
{
	public UIButton[] buttons = new UIButton[0];
	public UISlider progressBar;
	public GameObject selector;
	public float hoverScale = 1.2f;

	private Simulation.PingType selected = Simulation.PingType.UNKNOWN;

	public void SetProgressBarValue(float value) { progressBar.value = value; }
	public void SetPingSelectorActive(bool active) { selector.SetActive(active); }
	public void SetPingSelectorPosition(Vector3 position) { selector.transform.localPosition = position; }
	public void SetPingSelectorScale(float scale) { selector.transform.localScale = Vector3.one * scale; }
	public void SetButtonsEnabledOfType(Simulation.PingType type, bool enabled) { buttons[(int)type].isEnabled = enabled; }
	public bool GetButtonsEnabledOfType(Simulation.PingType type) { return buttons[(int)type].isEnabled; }
	public UIButtonColor.State GetStateButtonsOfType(Simulation.PingType type) { return buttons[(int)type].state; }
	public void SetStateButtonsOfType(Simulation.PingType type, UIButtonColor.State state) { buttons[(int)type].SetState(state, false); }
	public void SetHoverButtonScalerOfType(Simulation.PingType type, bool hovered) { buttons[(int)type].transform.localScale = Vector3.one * (hovered ? hoverScale : 1f); }
	public Simulation.PingType GetSelectedPingType() { return selected; }
	public void SetSelectedPingType(Simulation.PingType type) { selected = type; }
}
