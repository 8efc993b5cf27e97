using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// A rotor blade part: its data, whose face and flipped flag MachineSideInitialiser sets from the
    /// blade's facing and its place against the machine's midpoint, and which the rotor engines read.
    /// </summary>
    class RotorBladeComponentImplementor : MonoBehaviour, RigidbodyComponent
    {
        CubeFaceData _rotorData = new CubeFaceData();

        public CubeFaceData rotorData { get { return _rotorData; } }
    }
}
