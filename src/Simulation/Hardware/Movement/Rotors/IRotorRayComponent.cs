namespace Simulation.Hardware.Movement.Rotors
{
	/// <summary>
	/// The object that a rotor casts its ground ray from, down along its up axis.
	/// </summary>
	internal interface IRotorRayComponent
	{
		PositionComponent rayObject { get; }
	}
}
