/*
 * Bridges network events and commands. Commands are registered per event on an internal
 * EventDispatcher, optionally with a message type. Incoming payloads are turned into that message
 * type and dispatched to the commands. Outgoing messages are serialized and handed to the injected
 * INetworkEventDispatcher.
 */
using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using System;
using System.Collections.Generic;

internal sealed class NetworkEventRelay : INetworkCommandDispatcher
{
	[Inject]
	public INetworkEventDispatcher Deserializer
	{
		private get;
		set;
	}

	[Inject]
	public ConnectionIdRegistry IdProvider
	{
		private get;
		set;
	}

	public NetworkEventRelay()
	{
		this.dispatcher = new EventDispatcher();
	}

	public void DispatchNetworkCommand(NetworkEvent networkEvent, IDispatchableCommand command)
	{
		this.dispatcher.Add<NetworkEvent>(networkEvent, command);
	}

	/// <summary>
	/// A later registration for the same event replaces the recorded message type, while the
	/// command is still added.
	/// </summary>
	public void DispatchNetworkCommand<T>(NetworkEvent networkEvent, IDispatchableCommand command) where T : MessageBase
	{
		this.dispatcher.Add<NetworkEvent>(networkEvent, command);
		if (this.messageTypes.ContainsKey(networkEvent))
		{
			this.messageTypes[networkEvent] = typeof(T);
		}
		else
		{
			this.messageTypes.Add(networkEvent, typeof(T));
		}
	}

	public void DispatchCommandOne(NetworkEvent networkEvent, MessageBase message)
	{
		byte[] value = message.Serialize();
		// The sender id passed with outgoing messages is always 0.
		this.Deserializer.DispatchPayloadEvent<int>(networkEvent, 0, value);
	}

	public void DispatchCommandTwo(NetworkEvent networkEvent, MessageBase message)
	{
		this.DispatchCommandOne(networkEvent, message);
	}

	public void DispatchCommandThree(NetworkEvent networkEvent, MessageBase message)
	{
		this.DispatchCommandOne(networkEvent, message);
	}

	public void DispatchPayloadCommand<T>(NetworkEvent networkEvent, T sender, byte[] data)
	{
		// The sender's id is looked up first and, when a message is built, stored in its
		// WeaponIndex.
		int weaponIndex = this.IdProvider.GetId<T>(sender);
		// Events registered without a message type are dispatched without a message.
		if (this.messageTypes.ContainsKey(networkEvent))
		{
			if (typeof(MessageBase).IsAssignableFrom(this.messageTypes[networkEvent]))
			{
				// The recorded type needs a public constructor taking a byte array;
				// Activator.CreateInstance throws otherwise.
				MessageBase message = (Activator.CreateInstance(this.messageTypes[networkEvent], new object[]
				{
					data
				}) as MessageBase);
				message.WeaponIndex = weaponIndex;
				this.dispatcher.Dispatch<NetworkEvent>(networkEvent, message);
			}
			else
			{
				this.dispatcher.Dispatch<NetworkEvent>(networkEvent);
			}
		}
		else
		{
			this.dispatcher.Dispatch<NetworkEvent>(networkEvent);
		}
	}

	public void DispatchBase64Message<T>(NetworkEvent networkEvent, T sender, string encoded)
	{
		// Invalid Base64 throws FormatException before anything is dispatched.
		byte[] data = Convert.FromBase64String(encoded);
		this.DispatchPayloadCommand<T>(networkEvent, sender, data);
	}

	private EventDispatcher dispatcher;

	private Dictionary<NetworkEvent, Type> messageTypes = new Dictionary<NetworkEvent, Type>();
}
