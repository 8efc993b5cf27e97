using System;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// Put on a machine's rigidbody while the alignment rectifier lifts it: raises
    /// OnCollisionDetected when the body touches something, as long as the component is enabled.
    /// </summary>
    internal sealed class AlignmentRectifierCollisionDetection : MonoBehaviour
    {
        public event Action OnCollisionDetected;

        private void OnCollisionEnter(Collision collision)
        {
            if (enabled && OnCollisionDetected != null)
            {
                OnCollisionDetected();
            }
        }
    }
}
