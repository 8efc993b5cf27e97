/*
 * Static table of 11 node builders, shared by every instance and passed with the caller's objects
 * to the EntityDescriptor base. It follows the same pattern as the combat descriptor, with a
 * different node set.
 */
using Svelto.ECS;

internal sealed class PartEntityDescriptor : EntityDescriptor
{
	static PartEntityDescriptor()
	{
		INodeBuilder[] array = new INodeBuilder[11];
		array[0] = new NodeBuilder<EntityRemovalNode>();
		array[1] = new NodeBuilder<ConnectionNode>();
		array[2] = new NodeBuilder<VehicleNode7>();
		array[3] = new NodeBuilder<PlayerNode17>();
		array[4] = new NodeBuilder<EntityNode5>();
		array[5] = new NodeBuilder<ComponentNode5>();
		array[6] = new NodeBuilder<PlayerNode7>();
		array[7] = new NodeBuilder<InventoryNode2>();
		array[8] = new NodeBuilder<SpawnNode2>();
		array[9] = new NodeBuilder<MachineNode4>();
		array[10] = new NodeBuilder<WeaponNode>();
		des = array;
	}

	public PartEntityDescriptor(object[] nodesToBuild) : base(des, nodesToBuild)
	{
	}

	/// <summary>
	/// Filled once by the static constructor and never reassigned.
	/// </summary>
	private static readonly INodeBuilder[] des;
}
