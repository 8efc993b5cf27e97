/// <summary>
/// The field names of a prebuilt robot's row as the server sends it: its class, name, the key of
/// its description and the two parts of its cube data.
/// </summary>
internal static class RobotsTable
{
	public const string DbRobotClass = "robotClass";
	public const string DbRobotName = "robotName";
	public const string DbRobotDescStrKey = "robotDescStrKey";
	public const string DbRobotsDataPart1 = "robotData1";
	public const string DbRobotsDataPart2 = "robotData2";
}
