using UnityEngine;

namespace Simulation.Hardware.Movement.Aerofoil
{
    public interface IAerofoilComponent
    {
        /// <summary>
        /// One aerofoil's point of force and its speeds; the heavy values apply to heavy
        /// aerofoils.
        /// </summary>
        Transform forceT { get; }
        float bankSpeed { get; }
        float bankSpeedHeavy { get; }
        float barrelSpeed { get; }
        float barrelSpeedHeavy { get; }
        float elevationSpeed { get; }
        float elevationSpeedHeavy { get; }
        float rudderSpeed { get; }
        float rudderSpeedHeavy { get; }
        float thrust { get; }
        float thrustHeavy { get; }
        float vtolVelocity { get; }
        float vtolVelocityHeavy { get; }
    }
}
