using UnityEngine;

/// <summary>
/// The head lights of a robot part: they shine while the switch is enabled, and go out when it
/// is disabled, as when the robot fades.
/// </summary>
internal sealed class HeadLightSwitch : MonoBehaviour
{
	public Light[] lights;

	private void OnEnable()
	{
		SetLights(true);
	}

	private void OnDisable()
	{
		SetLights(false);
	}

	private void SetLights(bool on)
	{
		for (int i = 0; i < lights.Length; i++)
		{
			lights[i].enabled = on;
		}
	}
}
