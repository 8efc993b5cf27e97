using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// A plasma's or mortar's pooled projectile: the laser's, built as a ballistic shot
    /// (NodeSetDescriptor: flown under its gravity, set on the prefab, by the projectile engine,
    /// which damages the cubes within its weapon's damage radius where it strikes, and its trail
    /// faded and the projectile hidden after it). Its cone and extra rays are the prefab's.
    /// </summary>
    internal sealed class BallisticProjectileMonoBehaviour : LaserProjectileMonoBehaviour, IEntityDescriptorHolder, IExplosionSettings, IGravitySource, DamageProfile, die, TrailSettings
    {
        public Vector3 fall;
        public float cone;
        public int rays;

        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            return new NodeSetDescriptor(gameObject.GetComponents<MonoBehaviour>());
        }

        public Vector3 gravity { get { return fall; } }
        public float damageRadius { get { return GetDamageRadius(); } set { } }
        public float coneAngle { get { return cone; } }
        public int additionalHits { get { return rays; } }
        public void infiniteDamageOverTimeMaX(float value) { }
        public void infiniteDamageMaxRadius(float value) { }
        public void InfiniteDamageTimeRatio(float value) { }
        public void infiniteDamageTimeToFullDamage(float value) { }
        // The radius of the weapon that fired it, as its stats set it.
        public float GetDamageRadius() { return ((PlayerNode11)shooter).Profile.GetDamageRadius(); }
        public TrailRenderer projectileTrail { get { return GetComponent<TrailRenderer>(); } }
        public GameObject trailRendererObject { get { return transform.GetChild(0).gameObject; } }
        public GameObject disableOnHit { get { return transform.GetChild(1).gameObject; } }
        public float disableCountdown { get; set; }
        public float GetFullTrailTime() { return projectileTrail.time; }
        public void __nf8b960a785991f84cffce757(bool value) { }
    }
}
