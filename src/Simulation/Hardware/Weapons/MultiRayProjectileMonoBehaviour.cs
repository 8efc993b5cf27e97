using Svelto.DataStructures;
using Svelto.ECS;
using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// A multi-ray's pooled projectile: the laser's, built as a spread of rays (NodeEntityDescriptor4:
    /// its fire request, raised at launch, has the particle effect engine lay the spread out and the
    /// weapon hit engine cast each ray) with the node (EquipmentNode2) through which the damage
    /// distribution engine takes its direct hits. Its spray angle, rays and layers are the prefab's,
    /// a ray's particle system a child's.
    /// </summary>
    internal sealed class MultiRayProjectileMonoBehaviour : LaserProjectileMonoBehaviour, IEntityDescriptorHolder, IMultiRaySprayHolder, IMultiRayShotComponent
    {
        public float spray;
        public int rays;
        public int layers;

        Dispatcher<IMultiRayShotComponent, int> fired;
        readonly FasterList<Vector3> directions = new FasterList<Vector3>();

        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            EntityDescriptor descriptor = new NodeEntityDescriptor4(gameObject.GetComponents<MonoBehaviour>());
            descriptor.AddNodes(new NodeBuilder<EquipmentNode2>());
            return descriptor;
        }

        public override void SetGenericProjectileParamaters(VehicleNode3 node, Vector3 origin, Vector3 launchDirection, Vector3 target)
        {
            base.SetGenericProjectileParamaters(node, origin, launchDirection, target);
            SetIsLocked(true);
        }

        public float GetSprayAngle() { return spray; }
        public int GetRayCount() { return rays; }
        public int GetLayerCount() { return layers; }
        public ParticleSystem[] GetParticleSystems() { return GetComponentsInChildren<ParticleSystem>(true); }
        public Dispatcher<IMultiRayShotComponent, int> GetFiredDispatcher() { return fired ?? (fired = new Dispatcher<IMultiRayShotComponent, int>(this)); }
        public FasterList<Vector3> GetShotDirections() { return directions; }
    }
}
