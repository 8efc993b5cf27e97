using UnityEngine;

namespace Simulation.Hardware.Movement.Aerofoil
{
    public interface IMachineAerofoilComponent
    {
        /// <summary>
        /// The machine's aerofoil totals: the force controller sums its aerofoils into these when
        /// updateRequired is set, and the force engine reads them each physics step.
        /// </summary>
        bool updateRequired { get; set; }
        int numAerofoils { get; set; }
        Vector4 aerofoilInput { get; set; }
        float liftCapacityRatio { get; set; }
        float lateralCapacityRatio { get; set; }
        float barrelCapacityRatio { get; set; }
        float stopperCapacityRatio { get; set; }
        float bankCapacityRatio { get; set; }
        float rudderCapacityRatio { get; set; }
        float barrelSpeed { get; set; }
        float barrelOffset { get; set; }
        float bankSpeed { get; set; }
        float thrust { get; set; }
        float rudderSpeed { get; set; }
        float vtolVelocity { get; set; }
        float elevationSpeed { get; set; }
        float elevationOffset { get; set; }
        Vector3 lateralForceOffset { get; set; }
        float speedRatio { get; set; }
        float[] aDragParams { get; set; }
    }
}
