/// <summary>
/// The settings of the web services: the account API's address is the one that the configuration
/// gives the account requests.
/// </summary>
internal static class Settings
{
	public static string APIUrl
	{
		get
		{
			string url;
			ValueRegistry.TryResolve<string>(StringLookup.Lookup(1458736884), out url);
			return url;
		}
	}
}
