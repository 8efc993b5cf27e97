/*
 * Groups ten component and interface references for one entity under an ECS node id.
 */
using Svelto.ECS;

sealed class SlotNode : NodeWithID
{
    public PositionComponent Parts;
    public ProjectileMotion Appearance;
    public CubeInfoSource Stats;
    public IDualRange Info;
    public IRangeSetting Details;
    public ActivationStateComponent Sound;
    public IBodyHandle Frame;
    public HitEvents Effects;
    public SlotBadge Badge;
    public IItemSlots Options;
}
