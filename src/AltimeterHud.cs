using UnityEngine;

/// <summary>
/// The height HUD of a vehicle with an altimeter cube: shows the sampled height above the ground
/// while the vehicle is visible, and shows it again when the settings change.
/// </summary>
internal sealed class AltimeterHud : MonoBehaviour
{
	public UILabel heightLabel;

	private float height;

	public void SetAltimeterManager(ProtocolOperationBase sampler, ConfigProvider config)
	{
		sampler.Subscribe(OnHeightChanged, OnVisibilityChanged);
		config.jic(Refresh);
	}

	private void OnHeightChanged(float value)
	{
		height = value;
		Refresh();
	}

	private void OnVisibilityChanged(bool visible)
	{
		gameObject.SetActive(visible);
	}

	private void Refresh()
	{
		heightLabel.text = Mathf.RoundToInt(height).ToString();
	}
}
