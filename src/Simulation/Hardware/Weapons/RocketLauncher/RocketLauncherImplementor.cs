using UnityEngine;

namespace Simulation.Hardware.Weapons.RocketLauncher
{
    /// <summary>
    /// Implementor of a rocket launcher's own parts: its rockets' turn rates and its lock's times,
    /// which the stats engine sets from the weapon's stats, its lock's cone, and its blast, of which
    /// a blank placeholder has no radius, cone or extra hits.
    /// </summary>
    internal sealed class RocketLauncherImplementor : MonoBehaviour, IBodyHandle, IEffectHandle, IExplosionSettings
    {
        public Vector3 angularVelocity { get; set; }
        public float maxRotationAccelerationRad { get; set; }
        public float maxRotationSpeedRad { get; set; }
        public float initialRotationSpeedRad { get; set; }
        public float lockTime { get; set; }
        public float fullLockReleaseTime { get; set; }
        public float changeLockTime { get; set; }
        public float lockOnConeDot { get { return 0.9f; } }
        public bool isLooseLock { get { return false; } }
        public bool notifyTargetOfLock { get { return false; } }
        public float damageRadius { get; set; }
        public float coneAngle { get { return 0f; } }
        public int additionalHits { get { return 0; } }
    }
}
