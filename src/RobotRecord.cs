/// <summary>
/// The record that an IRecordProvider gives; nothing in the program reads one yet, so it holds no
/// data.
/// </summary>
internal sealed class RobotRecord
{
}
