/*
 * Supplies the connection settings for a TCP Photon service by overriding the base class's hooks.
 * Server address, application name, lobby and version come from the string lookup table. Queue
 * length, timeouts, channel count, send interval, compression and priority are fixed values.
 * RegisterCustomTypes adds two custom types before calling the base implementation.
 */
using ExitGames.Client.Photon;
using Services;

sealed class GamePhotonProtocol : ChatService2
{
	public GamePhotonProtocol() : base(ConnectionProtocol.Tcp)
	{
	}

	protected override string GetMasterServerAddress()
	{
		return StringLookup.Lookup(1458748980);
	}

	protected override string GetApplicationName()
	{
		return StringLookup.Lookup(1458767007);
	}

	protected override string GetLobbyName()
	{
		return StringLookup.Lookup(1458767097);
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
		return 8;
	}

	protected override byte GetPriority()
	{
		return 50;
	}

	protected override int GetDisconnectTimeoutMilliseconds()
	{
		return 10000;
	}

	protected override void RegisterCustomTypes()
	{
		Utility.Console.Log(StringLookup.Lookup(1458767082));
		// Photon identifies custom types on the wire by these byte codes, so each code must be
		// unique here and the same on both ends of the connection.
		PhotonPeer.RegisterType(typeof(Friend), 0, Friend.Serialize, Friend.Deserialize);
		PhotonPeer.RegisterType(typeof(PlayerQueueEntry), 1, ProtobufSerialization.Serialize, ProtobufSerialization.Deserialize<PlayerQueueEntry>);
		base.RegisterCustomTypes();
	}
}
