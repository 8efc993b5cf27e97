using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
	/// <summary>
	/// The pivot that a rotor's blades spin around; null for a rotor that does not spin.
	/// </summary>
	internal interface IRotorSpinningPivotComponent
	{
		Transform spinningPivot { get; }
	}
}
