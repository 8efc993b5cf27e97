using System;
using System.Collections.Generic;
using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// The game server's side of a battle played on this machine. It runs the commands registered for
/// the events that the client sends (rebuilding their messages from the payload), and hands what
/// it sends to players back to the client's dispatcher, as a server would.
/// </summary>
internal sealed class NetworkEventDispatcher : INetworkEventDispatcher
{
	[Inject]
	public INetworkCommandDispatcher Client { private get; set; }

	private readonly EventDispatcher dispatcher = new EventDispatcher();

	private readonly Dictionary<NetworkEvent, Type> messageTypes = new Dictionary<NetworkEvent, Type>();

	public void DispatchNetworkEvent(NetworkEvent networkEvent, IDispatchableCommand command)
	{
		dispatcher.Add<NetworkEvent>(networkEvent, command);
	}

	public void DispatchNetworkEvent<T>(NetworkEvent networkEvent, IDispatchableCommand command) where T : MessageBase
	{
		dispatcher.Add<NetworkEvent>(networkEvent, command);
		messageTypes[networkEvent] = typeof(T);
	}

	/// <summary>
	/// A payload from the player whose id is sender; events registered without a message type run
	/// their commands with no message.
	/// </summary>
	public void DispatchPayloadEvent<T>(NetworkEvent networkEvent, T sender, byte[] payload)
	{
		Type messageType;
		if (messageTypes.TryGetValue(networkEvent, out messageType))
		{
			MessageBase message = (MessageBase)Activator.CreateInstance(messageType, new object[] { payload });
			message.WeaponIndex = Convert.ToInt32(sender);
			dispatcher.Dispatch<NetworkEvent>(networkEvent, message);
		}
		else
		{
			dispatcher.Dispatch<NetworkEvent>(networkEvent);
		}
	}

	public void DispatchIntEvent(NetworkEvent networkEvent, int value, MessageBase message)
	{
		SendTo(networkEvent, value, message);
	}

	public void DispatchIntArrayEvent(NetworkEvent networkEvent, int[] values, MessageBase message)
	{
		foreach (int value in values)
		{
			SendTo(networkEvent, value, message);
		}
	}

	public void DispatchEvent(NetworkEvent networkEvent, MessageBase message)
	{
		SendTo(networkEvent, 0, message);
	}

	public void DispatchIntEventAlt(NetworkEvent networkEvent, int value, MessageBase message)
	{
		SendTo(networkEvent, value, message);
	}

	public void DispatchIntEventSecond(NetworkEvent networkEvent, int value, MessageBase message)
	{
		SendTo(networkEvent, value, message);
	}

	public void DispatchIntArrayEventAlt(NetworkEvent networkEvent, int[] values, MessageBase message)
	{
		DispatchIntArrayEvent(networkEvent, values, message);
	}

	public void DispatchEventAlt(NetworkEvent networkEvent, MessageBase message)
	{
		SendTo(networkEvent, 0, message);
	}

	public void DispatchIntEventThird(NetworkEvent networkEvent, int value, MessageBase message)
	{
		SendTo(networkEvent, value, message);
	}

	public void DispatchEventThird(NetworkEvent networkEvent, MessageBase message)
	{
		SendTo(networkEvent, 0, message);
	}

	public void DispatchIntEventFourth(NetworkEvent networkEvent, int value, MessageBase message)
	{
		SendTo(networkEvent, value, message);
	}

	private void SendTo(NetworkEvent networkEvent, int playerId, MessageBase message)
	{
		Client.DispatchPayloadCommand<int>(networkEvent, playerId, message.Serialize());
	}
}
