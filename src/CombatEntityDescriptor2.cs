/*
 * Builds one shared table of 20 node builders, created once by the static constructor. Every
 * instance hands this table, with the objects its caller supplies, to the Svelto.ECS
 * EntityDescriptor base.
 */
using Svelto.ECS;

internal sealed class CombatEntityDescriptor2 : EntityDescriptor
{
	static CombatEntityDescriptor2()
	{
		INodeBuilder[] array = new INodeBuilder[20];
		array[0] = new NodeBuilder<EntityRemovalNode>();
		array[1] = new NodeBuilder<TurretNode>();
		array[2] = new NodeBuilder<EntityNodeSet>();
		array[3] = new NodeBuilder<ViewNode>();
		array[4] = new NodeBuilder<ShieldNode>();
		array[5] = new NodeBuilder<VisualNode>();
		array[6] = new NodeBuilder<TargetNode>();
		array[7] = new NodeBuilder<ItemEffectsNode>();
		array[8] = new NodeBuilder<EntityNode7>();
		array[9] = new NodeBuilder<ComponentNode7>();
		array[10] = new NodeBuilder<VehicleNode4>();
		array[11] = new NodeBuilder<VehicleNode2>();
		array[12] = new NodeBuilder<CompositeNode>();
		array[13] = new NodeBuilder<SquadMemberNode>();
		array[14] = new NodeBuilder<PlayerComponents>();
		array[15] = new NodeBuilder<PlayerNode7>();
		array[16] = new NodeBuilder<ShipNode>();
		array[17] = new NodeBuilder<ItemNode21>();
		array[18] = new NodeBuilder<PitEntityNode>();
		array[19] = new NodeBuilder<PlayerNode16>();
		des = array;
	}

	public CombatEntityDescriptor2(object[] nodesToBuild) : base(des, nodesToBuild)
	{
	}

	/// <summary>
	/// Static and readonly, so all instances share one array. It is filled before first use, in the
	/// listed order.
	/// </summary>
	private static readonly INodeBuilder[] des;
}
