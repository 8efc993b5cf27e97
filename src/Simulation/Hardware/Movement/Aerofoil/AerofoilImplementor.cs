using UnityEngine;

namespace Simulation.Hardware.Movement.Aerofoil
{
    /// <summary>
    /// Implementor on a wing or rudder: its point of force and speeds (set on the prefab), its own
    /// transform, the machine's rigidbody, and the flap and effect objects that the aerofoil engine
    /// turns and shows.
    /// </summary>
    internal sealed class AerofoilImplementor : MonoBehaviour, IAerofoilComponent, IAerofoilGFXComponent, PositionComponent, MovementData2
    {
        public Transform force, flap;
        public GameObject onSFX, thrustSFX;
        public float bank, bankHeavy, barrel, barrelHeavy, elevation, elevationHeavy, rudder, rudderHeavy, forwardThrust, forwardThrustHeavy, vtol, vtolHeavy;

        public Transform forceT { get { return force; } }
        public float bankSpeed { get { return bank; } }
        public float bankSpeedHeavy { get { return bankHeavy; } }
        public float barrelSpeed { get { return barrel; } }
        public float barrelSpeedHeavy { get { return barrelHeavy; } }
        public float elevationSpeed { get { return elevation; } }
        public float elevationSpeedHeavy { get { return elevationHeavy; } }
        public float rudderSpeed { get { return rudder; } }
        public float rudderSpeedHeavy { get { return rudderHeavy; } }
        public float thrust { get { return forwardThrust; } }
        public float thrustHeavy { get { return forwardThrustHeavy; } }
        public float vtolVelocity { get { return vtol; } }
        public float vtolVelocityHeavy { get { return vtolHeavy; } }

        public Vector3 lastPos { get; set; }
        public Transform flapT { get { return flap; } }
        public GameObject onSFXGameObject { get { return onSFX; } }
        public GameObject thrustSFXGameObject { get { return thrustSFX; } }

        public Transform Transform { get { return transform; } }
        public Rigidbody rb { get { return GetComponentInParent<Rigidbody>(); } }
    }
}
