/// <summary>
/// Holds two public, writable static strings used as keys, with preset values.
/// </summary>
internal static class ConnectionKeys
{
	public static string PrimaryKey = "local_";

	public static string SecondaryKey = "DEMO_CHARACTER__1";
}
