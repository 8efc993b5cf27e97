using UnityEngine;

/// <summary>
/// A speedometer cube. A vehicle with one gets the speed HUD, and the speed sampler of the vehicle
/// is handed to each of its speedometers.
/// </summary>
internal sealed class CubeSpeedometer : MonoBehaviour
{
	private SpeedSampler speedSampler;

	public void SetSpeedometerManager(SpeedSampler sampler)
	{
		speedSampler = sampler;
	}
}
