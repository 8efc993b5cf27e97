/*
 * Declares an entity descriptor with a fixed list of node builders, one per node type, and one of
 * those node types, CompositeNode, which groups many component and interface references. The
 * descriptor hands the shared builder list and any constructor arguments to the base
 * EntityDescriptor.
 */
using Svelto.ECS;
using SinglePlayerServiceLayer;
using UnityEngine;

sealed class GameEntityDescriptor3 : EntityDescriptor
{
    /// <summary>
    /// Static, so every instance shares the same builder array; CompositeNode, declared below, is
    /// one of its entries.
    /// </summary>
    static readonly INodeBuilder[] nodesToBuild =
    {
        new NodeBuilder<EntityRemovalNode>(),
        new NodeBuilder<TurretNode>(),
        new NodeBuilder<WeaponSpinNode>(),
        new NodeBuilder<SpinVortexNode>(),
        new NodeBuilder<WeaponShellNode>(),
        new NodeBuilder<WeaponSpinNode2>(),
        new NodeBuilder<ShieldNode>(),
        new NodeBuilder<VehicleNode4>(),
        new NodeBuilder<EntityNodeSet>(),
        new NodeBuilder<ViewNode>(),
        new NodeBuilder<VisualNode>(),
        new NodeBuilder<TargetNode>(),
        new NodeBuilder<ItemEffectsNode>(),
        new NodeBuilder<EntityNode7>(),
        new NodeBuilder<ComponentNode7>(),
        new NodeBuilder<VehicleNode2>(),
        new NodeBuilder<CompositeNode>(),
        new NodeBuilder<SquadMemberNode>(),
        new NodeBuilder<PlayerComponents>(),
        new NodeBuilder<PlayerNode7>(),
        new NodeBuilder<ShipNode>(),
        new NodeBuilder<ItemNode21>(),
        new NodeBuilder<ChaingunNode>(),
        new NodeBuilder<PitEntityNode>(),
        new NodeBuilder<PlayerNode16>()
    };
    
    /// <summary>
    /// The params arguments go unchanged to the base, together with the builder list.
    /// </summary>
    public GameEntityDescriptor3(params object[] args) : base(nodesToBuild, args)
    { }
}

/// <summary>
/// Derives from NodeWithID and adds only public fields, no behavior.
/// </summary>
sealed class CompositeNode : NodeWithID
{
    public StatusComponent status;
    public WeaponConfig health;
    public MovementData2 movement;
    public PositionComponent inventory;
    public MountTransforms mountTransforms;
    public AbilityComponent ability;
    public CapsuleInfo team;
    public IReceiver camera;
    public IRecoilSource recoil;
    public ICameraShakeSource cameraShake;
    public IIntEvents events;
    public AerofoilComponent visibility;
    public IFiringAudio audio;
    public IPositionProvider position;
}
