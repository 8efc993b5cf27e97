// The engine's stand-in: the client side of the engine's low-level game networking. A connection completes on the next frame; no game server answers it here, so what is sent goes nowhere.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public delegate void NetworkMessageDelegate(NetworkMessage netMsg);

	public class NetworkClient
	{
		static readonly List<NetworkClient> _allClients = new List<NetworkClient>();
		readonly Dictionary<short, NetworkMessageDelegate> _handlers = new Dictionary<short, NetworkMessageDelegate>();

		public NetworkClient() { _allClients.Add(this); }

		public static List<NetworkClient> allClients { get { return _allClients; } }
		public static bool active { get { return _allClients.Count > 0; } }

		public bool isConnected { get; private set; }
		public NetworkConnection connection { get; private set; }
		public string serverIp { get; private set; }
		public int serverPort { get; private set; }

		public bool Configure(ConnectionConfig config, int maxConnections) { return true; }
		public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { _handlers[msgType] = handler; }

		public void Connect(string serverIp, int serverPort)
		{
			this.serverIp = serverIp;
			this.serverPort = serverPort;
			connection = new NetworkConnection { connectionId = 1, address = serverIp + ":" + serverPort };
			EngineHost.nextFrame.Add(() =>
			{
				if (connection == null)
					return;
				isConnected = true;
				Raise(MsgType.Connect);
			});
		}

		void Raise(short msgType)
		{
			if (_handlers.TryGetValue(msgType, out NetworkMessageDelegate handler))
				handler(new NetworkMessage { msgType = msgType, conn = connection });
		}

		public int GetRTT() { return 0; }

		public bool SendByChannel(short msgType, object msg, int channelId) { return isConnected; }
		public bool Send(short msgType, object msg) { return SendByChannel(msgType, msg, 0); }

		public void Disconnect()
		{
			isConnected = false;
			connection = null;
		}

		public void Shutdown()
		{
			Disconnect();
			_allClients.Remove(this);
		}

		public static void ShutdownAll()
		{
			foreach (NetworkClient client in _allClients.ToArray())
				client.Shutdown();
		}
	}

	public class NetworkConnection
	{
		public int connectionId { get; internal set; }
		public string address { get; internal set; }
	}

	public class NetworkMessage
	{
		internal byte[] payload = new byte[0];

		public short msgType;
		public NetworkConnection conn;
		public int channelId;

		public TMsg ReadMessage<TMsg>() where TMsg : new()
		{
			if (typeof(TMsg).GetConstructor(new[] { typeof(byte[]) }) != null)
				return (TMsg)Activator.CreateInstance(typeof(TMsg), payload);
			return new TMsg();
		}
	}

	public class MsgType
	{
		public const short Connect = 32;
		public const short Disconnect = 33;
		public const short Error = 34;
	}

	public class ConnectionConfig
	{
		readonly List<QosType> _channels = new List<QosType>();

		public byte AddChannel(QosType value)
		{
			_channels.Add(value);
			return (byte)(_channels.Count - 1);
		}
	}

	public enum QosType
	{
		Unreliable = 0,
		UnreliableSequenced = 2,
		Reliable = 3,
		ReliableSequenced = 5
	}

	public enum NetworkError
	{
		Ok,
		WrongHost,
		WrongConnection,
		WrongChannel,
		NoResources,
		BadMessage,
		Timeout,
		MessageToLong,
		WrongOperation,
		VersionMismatch,
		CRCMismatch,
		DNSFailure,
		UsageError
	}
}

namespace UnityEngine.Networking.NetworkSystem
{
	public class ErrorMessage
	{
		public int errorCode;
	}
}
