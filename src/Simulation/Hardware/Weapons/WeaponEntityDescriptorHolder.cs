using Svelto.ECS;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// MonoBehaviour that builds a weapon's entity: every MonoBehaviour on this GameObject is handed
    /// to the weapon's descriptor as an implementor, with the weapon's crosshair state and the
    /// arguments given. The descriptor is set on the prefab: FullEntityDescriptor, a chaingun's
    /// GameEntityDescriptor3 (its spin and its shared data), a rocket launcher's own, or
    /// DefaultEntityDescriptor for a weapon whose shots fly under gravity and damage an area (its
    /// damage profile set from its stats, its shot spawned with it).
    /// </summary>
    class WeaponEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        public System.Type descriptor = typeof(FullEntityDescriptor);

        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType(object[] args)
        {
            object[] implementors = gameObject.GetComponents<MonoBehaviour>();
            EntityDescriptor built = (EntityDescriptor)System.Activator.CreateInstance(descriptor, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, new object[] { implementors }, null);
            built.AddImplementors(new CrosshairState());
            if (args != null)
                built.AddImplementors(args);
            return built;
        }
    }
}
