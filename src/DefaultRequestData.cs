/// <summary>
/// Adds nothing to VehicleNode3; it only gives that node a distinct type.
/// </summary>
internal sealed class DefaultRequestData : VehicleNode3
{
}
