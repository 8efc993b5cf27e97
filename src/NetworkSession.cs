using RCNetwork.Events;
using RCNetwork.UNet;
using Svelto.DataStructures;
using UnityEngine.Networking;

/// <summary>
/// Carries the game's messages between the network client and the command dispatcher: it sends
/// the chunks of a message on one of two channels, and hands every message that arrives to the
/// dispatcher, which rebuilds it. Without a dispatcher it does nothing.
/// </summary>
internal sealed class NetworkSession
{
	private readonly NetworkClient client;

	private readonly NetworkCommandDispatcher dispatcher;

	public NetworkSession(NetworkClient client, NetworkCommandDispatcher dispatcher)
	{
		this.client = client;
		this.dispatcher = dispatcher;
		if (dispatcher != null)
		{
			dispatcher.SetSession(this);
			client.RegisterHandler(NetworkMsgType.GameMessage, OnMessage);
		}
	}

	/// <summary>
	/// Sends the chunks on the reliable channel.
	/// </summary>
	internal void jhn(NetworkEvent networkEvent, ushort messageId, FasterList<byte[]> chunks)
	{
		Send(networkEvent, messageId, chunks, (int)DefaultNetworkChannels.ReliableChannel);
	}

	/// <summary>
	/// Sends the chunks on the unreliable channel.
	/// </summary>
	internal void jhq(NetworkEvent networkEvent, ushort messageId, FasterList<byte[]> chunks)
	{
		Send(networkEvent, messageId, chunks, (int)DefaultNetworkChannels.UnreliableChannel);
	}

	private void Send(NetworkEvent networkEvent, ushort messageId, FasterList<byte[]> chunks, int channel)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			NetworkMessage message = new NetworkMessage();
			message.type = (ushort)networkEvent;
			message.msgId = messageId;
			message.index = (ushort)i;
			message.total = (ushort)chunks.Count;
			message.data = chunks[i];
			client.SendByChannel(NetworkMsgType.GameMessage, message, channel);
		}
	}

	private void OnMessage(UnityEngine.Networking.NetworkMessage netMsg)
	{
		dispatcher.ReceiveMessage(netMsg.ReadMessage<NetworkMessage>(), netMsg.conn);
	}
}
