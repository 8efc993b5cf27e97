/*
 * An entity-system node bundling the position, shot stats, cube info, body handle, hit events,
 * item holder, explosion settings and item slots references.
 */
using Svelto.ECS;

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
}
