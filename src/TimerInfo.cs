/// <summary>
/// Component of a weapon entity that its node (VehicleNode3) holds; no engine reads a member of it.
/// </summary>
internal interface TimerInfo
{
}
