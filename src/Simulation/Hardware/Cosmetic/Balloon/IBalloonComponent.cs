using UnityEngine;

namespace Simulation.Hardware.Cosmetic.Balloon
{
    /// <summary>
    /// A balloon's stalk: its joints, the spring and damping that swing it back, how much the
    /// vehicle's sideways acceleration pushes it, and what StalkSwayEngine keeps from the last
    /// frame.
    /// </summary>
    public interface IBalloonComponent
    {
        Transform[] joints { get; }
        float springStength { get; }
        float damping { get; }
        float lateralInfluence { get; }
        Vector3 stalkRotationVelocity { get; set; }
        Vector3 lastPos { get; set; }
        float lastTime { get; set; }
        Vector3 lastVelocity { get; set; }
    }
}
