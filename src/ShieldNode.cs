/// <summary>
/// Vehicle node of a shield-carrying combat entity.
/// </summary>
internal sealed class ShieldNode : VehicleNode3
{
}
