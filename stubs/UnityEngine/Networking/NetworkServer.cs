// The engine's stand-in: the game server at the other end of NetworkClient, the one seam where its answers go.
using System;

namespace UnityEngine.Networking
{
	// The game servers can't be had: NetworkServer.Current answers every NetworkClient of this
	// process. This base accepts each connection and reads nothing that is sent to it; the game
	// servers' stand-in replaces Current with a subclass that plays the match.
	public class NetworkServer
	{
		public static NetworkServer Current = new NetworkServer();

		public virtual bool OnConnect(NetworkServerConnection connection)
		{
			return true;
		}

		// A message of the type given, as the bytes of its public fields in their order.
		public virtual void OnMessage(NetworkServerConnection connection, short msgType, byte[] message, int channelId)
		{
		}

		public virtual void OnDisconnect(NetworkServerConnection connection)
		{
		}
	}

	// The server's side of one connected NetworkClient.
	public sealed class NetworkServerConnection
	{
		readonly NetworkClient client;

		internal NetworkServerConnection(NetworkClient client, string address, int port)
		{
			this.client = client;
			Address = address;
			Port = port;
		}

		public string Address { get; private set; }

		public int Port { get; private set; }

		// What the server keeps for this connection (the player).
		public object State { get; set; }

		// The client reads it on the next frame as a message of that type whose public fields are
		// these bytes.
		public void Send(short msgType, byte[] message)
		{
			EngineHost.nextFrame.Add(() =>
			{
				if (client.isConnected)
					client.Raise(msgType, message);
			});
		}

		public void Disconnect()
		{
			EngineHost.nextFrame.Add(() => client.DisconnectedByServer(this));
		}
	}
}
