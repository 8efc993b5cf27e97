/*
 * Entity node grouping a PositionComponent, a WeaponConfig and WheelData2.
 */
using Svelto.ECS;

sealed class VehicleNode2 : NodeWithID
{
    public PositionComponent Steering;
    public WeaponConfig Movement;
    public WheelData2 Wheels;
}
