using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// The alignment rectifier's settings: the particle effect played on a machine being righted.
    /// </summary>
    internal sealed class AlignmentRectifierData : MonoBehaviour
    {
        public GameObject particleEffectTemplate;
    }
}
