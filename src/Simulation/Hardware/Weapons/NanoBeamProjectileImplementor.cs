using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// A nano beam's pooled projectile, a straight shot as the laser's: it builds the beam's entity
    /// (WeaponTrailDescriptor, whose weapon node the fire engine heals an ally through) with the
    /// straight shot's nodes, so that it flies and is swept as the laser's; its trail (the object's
    /// own, its first part hidden on a hit), a blank body and badge.
    /// </summary>
    internal sealed class NanoBeamProjectileImplementor : LaserProjectileMonoBehaviour, IEntityDescriptorHolder, TrailSettings, IBodyHandle, SlotBadge
    {
        float trailTime = -1f;
        bool alive = true;

        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            EntityDescriptor descriptor = new WeaponTrailDescriptor(gameObject.GetComponents<MonoBehaviour>());
            descriptor.AddNodes(new NodeBuilder<EngineNode>(), new NodeBuilder<EntityNode>());
            return descriptor;
        }

        public TrailRenderer projectileTrail { get { return GetComponent<TrailRenderer>(); } }
        public GameObject trailRendererObject { get { return gameObject; } }
        public GameObject disableOnHit { get { return transform.GetChild(0).gameObject; } }
        public float disableCountdown { get; set; }
        public float GetFullTrailTime() { return trailTime < 0f ? trailTime = projectileTrail.time : trailTime; }
        public void __nf8b960a785991f84cffce757(bool value) { }
        public Vector3 angularVelocity { get; set; }
        public float maxRotationAccelerationRad { get; set; }
        public float maxRotationSpeedRad { get; set; }
        public float initialRotationSpeedRad { get; set; }
        public int GetHealth() { return 0; }
        public int GetMaxHealth() { return 0; }
        public bool IsAlive() { return alive; }
        public void SetAlive(bool value) { alive = value; }
        public Byte3 GetGridCell() { return default(Byte3); }
    }
}
