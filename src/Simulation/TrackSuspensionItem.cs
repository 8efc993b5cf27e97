using System;
using UnityEngine;

namespace Simulation
{
    /// <summary>
    /// A track's suspension wheel: a ray of raycastDist cast down from raycastingObj places
    /// transform, and auel turns it towards its target.
    /// </summary>
    [Serializable]
    internal sealed class TrackSuspensionItem
    {
        public Transform raycastingObj;
        public float raycastDist;
        public Transform transform;
        public SuspensionLookAt auel;
    }
}
