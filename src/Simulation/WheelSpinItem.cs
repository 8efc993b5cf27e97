using System;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A track's wheel that spins with the track: its radius (aues), its direction (auer, 1 or -1),
    /// its own scale and the axis it turns spinningTransform about.
    /// </summary>
    [Serializable]
    internal sealed class WheelSpinItem
    {
        public Transform spinningTransform;
        public Vector3 axis = Vector3.right;
        public float aues = 1f;
        public float auer = 1f;
        public float spinScale = 1f;
    }
}
