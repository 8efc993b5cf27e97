/*
 * Ground sensing data for one hover: a force point transform, a read-only initial height, and
 * settable ground distance, ground scalar, last position and last raycast hit.
 */
using UnityEngine;

namespace Simulation.Hardware.Movement.Hovers
{
    public interface IHoverInfoComponent
    {
        Transform forcePointTransform { get; }
        float distanceToGround { get; set; }
        float validGroundScalar { get; set; }
        float initialYPos { get; }
        Vector3 lastPos { get; set; }
        RaycastHit raycastHit { get; set; }
    }
}
