/// <summary>
/// Node type derived from VehicleNode3 that exposes two public fields.
/// </summary>
internal sealed class SlotRecord2 : VehicleNode3
{
    public IBodyHandle        slotDefinition;
    public IExplosionSettings slotValue;
}
