namespace Simulation.Hardware.Movement.Rotors
{
	/// <summary>
	/// The vehicle that a rotor belongs to.
	/// </summary>
	internal interface IRotorVehicleComponent
	{
		int GetVehicleID();
	}
}
