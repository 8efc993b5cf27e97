using UnityEngine;

namespace Simulation.Hardware
{
    /// <summary>
    /// Implementor on a module cube: holds the machine's dimension offsets, set before the module's
    /// entity is built.
    /// </summary>
    internal class BaseModuleImplementor : MonoBehaviour
    {
        public Vector3 fromOffset;

        public Vector3 toOffset;

        public void SetMachineDimensionData(Vector3 from, Vector3 to)
        {
            fromOffset = from;
            toOffset = to;
        }
    }
}
