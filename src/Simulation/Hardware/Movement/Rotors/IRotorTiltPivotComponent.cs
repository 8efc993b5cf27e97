using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
	/// <summary>
	/// The pivot that tilts a rotor toward the direction of movement; null for a rotor that does
	/// not tilt.
	/// </summary>
	internal interface IRotorTiltPivotComponent
	{
		Transform tiltPivot { get; }
	}
}
