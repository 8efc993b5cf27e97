/*
 * Bundles six component references for one entity under the ID inherited from NodeWithID.
 */
using Svelto.ECS;

internal sealed class PlayerComponents : NodeWithID
{
    public WeaponConfig movement;
    public PositionComponent weapons;
    public IItemHolder health;
    public CrosshairState inventory;
    public HitEvents input;
    public HealthData2 healthData;
}
