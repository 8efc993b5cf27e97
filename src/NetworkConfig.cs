using ExitGames.Client.Photon;

/// <summary>
/// The settings of the connection to a game server, as the lobby sends them with the server's
/// address.
/// </summary>
public sealed class NetworkConfig
{
	/// <summary>
	/// The key of the longest delay, in seconds, that the connection waits for the server.
	/// </summary>
	public const string MaxDelayKey = "MaxDelay";

	public readonly float MaxDelay;

	public NetworkConfig(Hashtable config)
	{
		if (config != null && config.ContainsKey(MaxDelayKey))
		{
			MaxDelay = System.Convert.ToSingle(config[MaxDelayKey]);
		}
	}
}
