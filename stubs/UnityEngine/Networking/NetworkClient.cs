// The engine's stand-in: the client side of the engine's low-level game networking. A connection reaches NetworkServer.Current on the next frame; what the client sends goes to that server as the bytes of the message's public fields, and what it sends back arrives on the next frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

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

		/// <summary>
		/// Both arguments are ignored and true is always returned, while in Unity the
		/// configuration's channels and the connection limit apply to the client's later connects.
		/// </summary>
		public bool Configure(ConnectionConfig config, int maxConnections) { return true; }
		public void RegisterHandler(short msgType, NetworkMessageDelegate handler) { _handlers[msgType] = handler; }

		NetworkServer _server;
		NetworkServerConnection _link;

		public void Connect(string serverIp, int serverPort)
		{
			this.serverIp = serverIp;
			this.serverPort = serverPort;
			NetworkConnection attempt = connection = new NetworkConnection { connectionId = 1, address = serverIp + ":" + serverPort };
			EngineHost.nextFrame.Add(() =>
			{
				if (connection != attempt)
					return;
				_server = NetworkServer.Current;
				_link = new NetworkServerConnection(this, serverIp, serverPort);
				isConnected = _server.OnConnect(_link);
				if (!isConnected)
					connection = null;
				Raise(isConnected ? MsgType.Connect : MsgType.Disconnect, new byte[0]);
			});
		}

		internal void Raise(short msgType, byte[] payload)
		{
			if (_handlers.TryGetValue(msgType, out NetworkMessageDelegate handler))
				handler(new NetworkMessage { msgType = msgType, conn = connection, payload = payload });
		}

		internal void DisconnectedByServer(NetworkServerConnection link)
		{
			if (link != _link || !isConnected)
				return;
			isConnected = false;
			Raise(MsgType.Disconnect, new byte[0]);
			connection = null;
		}

		/// <summary>
		/// This stub always returns 0, while Unity returns the measured round-trip time in
		/// milliseconds.
		/// </summary>
		public int GetRTT() { return 0; }

		public bool SendByChannel(short msgType, object msg, int channelId)
		{
			if (isConnected)
				_server.OnMessage(_link, msgType, NetworkMessage.Write(msg), channelId);
			return isConnected;
		}

		public bool Send(short msgType, object msg) { return SendByChannel(msgType, msg, 0); }

		public void Disconnect()
		{
			if (isConnected)
				_server.OnDisconnect(_link);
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
			TMsg message = new TMsg();
			if (payload.Length > 0)
				using (BinaryReader reader = new BinaryReader(new MemoryStream(payload)))
					foreach (FieldInfo field in Fields(typeof(TMsg)))
						field.SetValue(message, Read(reader, field.FieldType));
			return message;
		}

		// A message goes on the wire as its public fields in their order, as the engine's
		// serializer writes them: numbers and flags in their binary form, a string with its length
		// first, and bytes with their count first (-1 for none).
		static IEnumerable<FieldInfo> Fields(Type type)
		{
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public);
		}

		internal static byte[] Write(object message)
		{
			MemoryStream stream = new MemoryStream();
			using (BinaryWriter writer = new BinaryWriter(stream))
				foreach (FieldInfo field in Fields(message.GetType()))
				{
					object value = field.GetValue(message);
					switch (Type.GetTypeCode(field.FieldType))
					{
						case TypeCode.Boolean: writer.Write((bool)value); break;
						case TypeCode.Byte: writer.Write((byte)value); break;
						case TypeCode.Int16: writer.Write((short)value); break;
						case TypeCode.UInt16: writer.Write((ushort)value); break;
						case TypeCode.Int32: writer.Write((int)value); break;
						case TypeCode.UInt32: writer.Write((uint)value); break;
						case TypeCode.Single: writer.Write((float)value); break;
						case TypeCode.String: writer.Write((string)value ?? string.Empty); break;
						default:
							byte[] bytes = (byte[])value;
							writer.Write(bytes == null ? -1 : bytes.Length);
							if (bytes != null)
								writer.Write(bytes);
							break;
					}
				}
			return stream.ToArray();
		}

		static object Read(BinaryReader reader, Type type)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.Boolean: return reader.ReadBoolean();
				case TypeCode.Byte: return reader.ReadByte();
				case TypeCode.Int16: return reader.ReadInt16();
				case TypeCode.UInt16: return reader.ReadUInt16();
				case TypeCode.Int32: return reader.ReadInt32();
				case TypeCode.UInt32: return reader.ReadUInt32();
				case TypeCode.Single: return reader.ReadSingle();
				case TypeCode.String: return reader.ReadString();
				default:
					int count = reader.ReadInt32();
					return count < 0 ? null : reader.ReadBytes(count);
			}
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

		public ushort PacketSize = 1440;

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
