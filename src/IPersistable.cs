/// <summary>
/// A robot part's settings that are kept with the robot.
/// </summary>
internal interface IPersistable
{
}
