/// <summary>
/// The field names of a prebuilt robot's entry in the table that the server sends.
/// </summary>
internal static class RobotsTable
{
	public const string DbRobotClass = "robotClass";
	public const string DbRobotName = "robotName";
	public const string DbRobotDescStrKey = "robotDescStrKey";
	public const string DbRobotsDataPart1 = "robotsDataPart1";
	public const string DbRobotsDataPart2 = "robotsDataPart2";
}
