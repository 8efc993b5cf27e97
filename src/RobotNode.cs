/*
 * Groups four component fields for one entity under an ECS node id.
 */
using Svelto.ECS;

sealed class RobotNode : NodeWithID
{
    public WeaponConfig Identity;
    public AmmoData Stats;
    public PathingComponent Appearance;
    public PositionComponent Position;
}
