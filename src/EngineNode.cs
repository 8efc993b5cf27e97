/*
 * A node with an ID that only carries public component references for engines to fill and read; it
 * has no behaviour of its own.
 */
using Svelto.ECS;

internal class EngineNode : NodeWithID
{
    public PositionComponent identity;
    public IItemHolder position;
    public IItemSlots rotation;
    public IItemHolder health;
    public ProjectileMotion color;
    public ShotStats ammo;
    public CubeInfoSource shield;
    public IDualRange speed;
    public IRangeSetting cooldown;
    public ActivationStateComponent target;
    public ate lifetime;
    public IProjectileItemData owner;
    public HitEvents tag;
}
