using Svelto.Factories;
using Svelto.Ticker.Legacy;
using UnityEngine;

internal sealed class SpeedometerHudInstaller : SpeedSampler
{
	protected override int GetSampleCount()
	{
		// The speed is sampled over 15 readings.
		return 15;
	}

	internal void AttachSpeedometerHud(Rigidbody rigidbody, ITicker ticker, IGameObjectFactory factory, ConfigProvider config)
	{
		// The HUD is only built and sampling only started when the vehicle has a CubeSpeedometer
		// somewhere under the rigidbody. Otherwise this installer stays uninitialised.
		if (rigidbody.GetComponentsInChildren<CubeSpeedometer>().Length == 0)
		{
			return;
		}
		base.Initialize(rigidbody, ticker);
		this.BuildHud(factory, config);
	}

	private void BuildHud(IGameObjectFactory factory, ConfigProvider config)
	{
		GameObject hudObject = factory.Build(StringLookup.Lookup(1458767466));
		SpeedometerHud component = hudObject.GetComponent<SpeedometerHud>();
		component.SetSpeedometerManager(this, config);
	}
}
