using UnityEngine;

/// <summary>
/// The speed HUD of a vehicle with a speedometer cube: shows the sampled speed while the vehicle
/// is visible, and shows it again when the settings change.
/// </summary>
internal sealed class SpeedometerHud : MonoBehaviour
{
	public UILabel speedLabel;

	private float speed;

	public void SetSpeedometerManager(SpeedSampler sampler, ConfigProvider config)
	{
		sampler.Subscribe(OnSpeedChanged, OnVisibilityChanged);
		config.jic(Refresh);
	}

	private void OnSpeedChanged(float value)
	{
		speed = value;
		Refresh();
	}

	private void OnVisibilityChanged(bool visible)
	{
		gameObject.SetActive(visible);
	}

	private void Refresh()
	{
		speedLabel.text = Mathf.RoundToInt(speed).ToString();
	}
}
