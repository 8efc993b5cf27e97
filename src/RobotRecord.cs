/// <summary>
/// A robot's record, as a record provider hands it out.
/// </summary>
internal sealed class RobotRecord
{
}
