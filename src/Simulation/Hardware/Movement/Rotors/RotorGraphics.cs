using System;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// A rotor's look: its spin rates, the tilt toward the movement direction and the dust that it
    /// blows on the ground below. RotorEngine reads the settings and keeps the current tilt and the
    /// dust's on/off state here.
    /// </summary>
    [Serializable]
    internal sealed class RotorGraphics
    {
        public float rotateRatePerFrame;
        public float rotateRateFastPerFrame;
        public float spinDirection = 1f;
        public float tiltAmount;
        public float tiltRate;
        public Quaternion forwardTiltRotation = Quaternion.identity;
        public Transform particleSystemRayTransform;
        public float effectDistance;
        public Vector3 effectRotation;
        public ParticleSystem[] particleSystemDustEffects = new ParticleSystem[0];
        public bool particleSystemDisabled;
    }
}
