/// <summary>
/// A robot's record, as IRecordProvider hands it out. Nothing in the program reads one yet.
/// </summary>
internal sealed class RobotRecord
{
}
