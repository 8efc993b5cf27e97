/*
 * Turns a lobby start-connection-test event into a host endpoint and a network configuration, and
 * dispatches both to listeners.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using LobbyServiceLayer;
using LobbyServiceLayer.Photon;

internal sealed class ConnectionTestEventHandler : LobbyEventCodeBase<Host, NetworkConfig>, IConnectionTestHandler, IClanEventHandlerTyped<Host, NetworkConfig>, IEventSource
{
	public ConnectionTestEventHandler()
	{
	}

	public override LobbyEventCode GetLobbyEventCode()
	{
		return LobbyEventCode.StartConnectionTest;
	}

	protected override void HandleEvent(EventData eventData)
	{
		Dictionary<byte, object> parameters = eventData.Parameters;
		// Each parameter is read by a fixed byte key. A missing key throws KeyNotFoundException
		// and a mismatched type throws InvalidCastException, so in either case nothing is
		// dispatched.
		string hostIp = (string)parameters[(byte)6];
		int hostPort = (int)parameters[(byte)7];
		Host host = new Host(hostIp, hostPort);
		Hashtable configTable = (Hashtable)parameters[(byte)23];
		NetworkConfig networkConfig = new NetworkConfig(configTable);
		this.Dispatch(host, networkConfig);
	}
}
