using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// A rotor's graphics, as a rotor view hands them out.
    /// </summary>
    internal sealed class RotorGraphics : MonoBehaviour
    {
    }
}
