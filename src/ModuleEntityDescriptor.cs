/*
 * Describes a module entity with eleven node builders, built once in the static constructor and
 * shared by every instance, which passes them together with its own implementors to
 * EntityDescriptor.
 */
using UnityEngine;
using UnityEngine.UI;

internal sealed class ModuleEntityDescriptor : Svelto.ECS.EntityDescriptor
{
    static ModuleEntityDescriptor()
    {
        // The array length must equal the number of builders assigned below; slots 0 through 10
        // are all filled.
        Svelto.ECS.INodeBuilder[] array = new Svelto.ECS.INodeBuilder[11];

        array[0] = new Svelto.ECS.NodeBuilder<ConnectionNode>();
        array[1] = new Svelto.ECS.NodeBuilder<VehicleNode7>();
        array[2] = new Svelto.ECS.NodeBuilder<VehicleNode>();
        array[3] = new Svelto.ECS.NodeBuilder<EntityNode5>();
        array[4] = new Svelto.ECS.NodeBuilder<ComponentNode5>();
        array[5] = new Svelto.ECS.NodeBuilder<PlayerNode7>();
        array[6] = new Svelto.ECS.NodeBuilder<SpawnNode2>();
        array[7] = new Svelto.ECS.NodeBuilder<EmpModuleNode>();
        array[8] = new Svelto.ECS.NodeBuilder<EntityRemovalNode>();
        array[9] = new Svelto.ECS.NodeBuilder<MachineNode4>();
        array[10] = new Svelto.ECS.NodeBuilder<WeaponNode>();
        ModuleEntityDescriptor.nodeBuilders = array;
    }

    public ModuleEntityDescriptor(params object[] implementors) : base(ModuleEntityDescriptor.nodeBuilders, implementors)
    {
    }

    private static readonly Svelto.ECS.INodeBuilder[] nodeBuilders;
}
