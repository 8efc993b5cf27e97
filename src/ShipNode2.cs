using Svelto.ECS;

/// <summary>
/// Node holding the components of one entity, looked up by ID.
/// </summary>
class ShipNode2 : NodeWithID
{
    public PositionComponent positionComponent;
    public ShotStats shotStats;
    public CubeInfoSource cubeInfoSource;
    public IBodyHandle bodyHandle;
    public HitEvents hitEvents;
    public IItemHolder itemHolder;
    public IExplosionSettings explosionSettings;
    public IItemSlots itemSlots;

    public PositionComponent TransformComponent { get { return positionComponent; } }
    public CubeInfoSource Owner { get { return cubeInfoSource; } }
    public HitEvents Events { get { return hitEvents; } }
    public IItemHolder Descriptor { get { return itemHolder; } }
    public IExplosionSettings Stats { get { return explosionSettings; } }
    public IItemSlots Slots { get { return itemSlots; } }
}
