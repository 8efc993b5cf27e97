/*
 * Declares the node types an entity built from this descriptor receives. The builder array is
 * static, so every instance shares the same twenty-two node kinds, and only the implementors
 * differ from one entity to the next.
 */
using Svelto.ECS;

internal sealed class BattleEntityDescriptor : EntityDescriptor
{
	static readonly INodeBuilder[] entityNodes = {  new NodeBuilder<EntityRemovalNode>()
													,new NodeBuilder<StatusNode>()
													,new NodeBuilder<TurretNode>()
													,new NodeBuilder<PlayerNode11>()
													,new NodeBuilder<ComponentNode7>()
													,new NodeBuilder<EntityNodeSet>()
													,new NodeBuilder<TargetNode>()
													,new NodeBuilder<ItemEffectsNode>()
													,new NodeBuilder<VisualNode>()
													,new NodeBuilder<ViewNode>()
													,new NodeBuilder<EntityNode7>()
													,new NodeBuilder<PlayerNode3>()
													,new NodeBuilder<VehicleNode2>()
													,new NodeBuilder<CompositeNode>()
													,new NodeBuilder<SquadMemberNode>()
													,new NodeBuilder<PlayerComponents>()
													,new NodeBuilder<ItemNode21>()
													,new NodeBuilder<PlayerNode7>()
													,new NodeBuilder<ShipNode>()
													,new NodeBuilder<PitEntityNode>()
													,new NodeBuilder<EntityNode8>()
													,new NodeBuilder<ActivatorNode>() };
    
    /// <summary>
    /// The implementors supply the objects that fill the node fields; the node list is the same on
    /// every call.
    /// </summary>
    public BattleEntityDescriptor(params object[] implementors) : base(entityNodes, implementors) {}
}
