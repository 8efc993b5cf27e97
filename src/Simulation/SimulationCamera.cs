using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The camera of the battle; the minimap turns with its rotation when it is not locked.
    /// </summary>
    internal sealed class SimulationCamera : MonoBehaviour
    {
    }
}
