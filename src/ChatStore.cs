using ExitGames.Client.Photon;

/// <summary>
/// The connection to the chat server, over TCP, with the same queue, timeout and send settings as
/// the other services.
/// </summary>
internal sealed class ChatStore : ChatService2
{
	public ChatStore() : base(ConnectionProtocol.Tcp)
	{
	}

	protected override string GetMasterServerAddress()
	{
		return "Chat";
	}

	protected override string GetApplicationName()
	{
		return "Chat";
	}

	protected override string GetLobbyName()
	{
		return "Chat";
	}

	protected override string GetApplicationVersion()
	{
		return StringLookup.Lookup(1458747653);
	}

	protected override int GetMaxQueueLength()
	{
		return 100;
	}

	protected override int GetTimeoutMilliseconds()
	{
		return 3000;
	}

	protected override int GetChannelCount()
	{
		return 1;
	}

	protected override float GetSendInterval()
	{
		return 0f;
	}

	protected override byte GetCompressionLevel()
	{
		return 0;
	}

	protected override byte GetPriority()
	{
		return 50;
	}

	protected override int GetDisconnectTimeoutMilliseconds()
	{
		return 10000;
	}
}
