/*
 * Routes network events in both directions. Callers register commands per NetworkEvent, optionally
 * with the MessageBase subtype to build for that event. Outgoing messages are serialized,
 * size-checked, split into chunks in a shared buffer and passed to the session through one of two
 * send methods, chosen by a mode read once in the constructor. Incoming NetworkMessages are
 * reassembled, and each complete payload is turned into the registered message type and dispatched
 * with the sender's id. SetSession must run before any send.
 */
using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using Svelto.DataStructures;
using Svelto.IoC;
using System;
using System.Collections.Generic;

internal sealed class NetworkCommandDispatcher : INetworkCommandDispatcher
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ConnectionIdRegistry serializer;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private NetworkSession session;

    private EventDispatcher dispatcher;

    /// <summary>
    /// Fixed in the constructor. Only an exact match between the resolved string and the second
    /// lookup value selects the second send path in DispatchCommandThree.
    /// </summary>
    private bool useSecondChannel;

    /// <summary>
    /// Gets an entry only for events registered through the generic DispatchNetworkCommand.
    /// Registering the same event again overwrites the stored type.
    /// </summary>
    private Dictionary<NetworkEvent, Type> messageTypes = new Dictionary<NetworkEvent, Type>();

    /// <summary>
    /// One buffer is cleared and reused on every send, so two overlapping sends on one instance
    /// would mix their chunks.
    /// </summary>
    private FasterList<byte[]> sendBuffer = new FasterList<byte[]>();

    public NetworkCommandDispatcher()
    {
        dispatcher = new EventDispatcher();

        string mode;
        ValueRegistry.TryResolve<string>(StringLookup.Lookup(1458750174), out mode);

        useSecondChannel = mode == StringLookup.Lookup(1458750009);
    }

    [Inject]
    public ConnectionIdRegistry Serializer
    {
        private get
        {
            return serializer;
        }

        set
        {
            serializer = value;
        }
    }

    internal void SetSession(NetworkSession networkSession)
    {
        session = networkSession;
    }

    private NetworkSession GetSession()
    {
        return session;
    }

    public void DispatchNetworkCommand(NetworkEvent networkEvent, IDispatchableCommand command)
    {
        dispatcher.Add<NetworkEvent>(networkEvent, command);
    }

    public void DispatchNetworkCommand<T>(NetworkEvent networkEvent, IDispatchableCommand command) where T : MessageBase
    {
        dispatcher.Add<NetworkEvent>(networkEvent, command);

        messageTypes[networkEvent] = typeof(T);
    }

    public void DispatchCommandOne(NetworkEvent networkEvent, MessageBase message)
    {
        byte[] payload = message.Serialize();
        ushort sequence;

        // An oversized payload is dropped: nothing is sent and no error is raised.
        if (TryPrepareChunks(networkEvent, payload, out sequence))
        {
            GetSession().jhn(networkEvent, sequence, sendBuffer);
        }
    }

    public void DispatchCommandTwo(NetworkEvent networkEvent, MessageBase message)
    {
        byte[] payload = message.Serialize();
        ushort sequence;

        if (TryPrepareChunks(networkEvent, payload, out sequence))
        {
            GetSession().jhq(networkEvent, sequence, sendBuffer);
        }
    }

    /// <summary>
    /// Places the whole payload in the buffer as its only element and has the splitter break the
    /// buffer contents into chunks. It returns the sequence number the splitter gives back.
    /// Sequence stays 0 when the payload is rejected.
    /// </summary>
    private bool TryPrepareChunks(NetworkEvent networkEvent, byte[] payload, out ushort sequence)
    {
        sequence = 0;

        if (NetworkMessageSplitter.CheckOversized(payload.Length, networkEvent))
        {
            return false;
        }

        sendBuffer.FastClear();
        sendBuffer.Add(payload);

        sequence = NetworkMessageSplitter.SplitIntoChunks(sendBuffer, networkEvent);

        return true;
    }

    public void DispatchCommandThree(NetworkEvent networkEvent, MessageBase message)
    {
        if (useSecondChannel)
        {
            DispatchCommandTwo(networkEvent, message);
        }
        else
        {
            DispatchCommandOne(networkEvent, message);
        }
    }

    public void DispatchPayloadCommand<T>(NetworkEvent networkEvent, T sender, byte[] payload)
    {
        // Events with no registered message type are dispatched without a message.
        if (!messageTypes.ContainsKey(networkEvent))
        {
            dispatcher.Dispatch<NetworkEvent>(networkEvent);
            return;
        }

        Type messageType = messageTypes[networkEvent];

        if (typeof(MessageBase).IsAssignableFrom(messageType))
        {
            // The registered type needs a public constructor that takes a byte array. The new
            // message's WeaponIndex is set to the id the registry holds for the sender.
            var message = Activator.CreateInstance(messageType, new object[] { payload }) as MessageBase;

            message.WeaponIndex = Serializer.GetId<T>(sender);

            dispatcher.Dispatch<NetworkEvent>(networkEvent, new object[] { message });
        }
        else
        {
            dispatcher.Dispatch<NetworkEvent>(networkEvent);
        }
    }

    internal void ReceiveMessage(NetworkMessage message, UnityEngine.Networking.NetworkConnection connection)
    {
        byte[] payload = NetworkMessageSplitter.ReassembleChunk(message.msgId, message.index, message.total, message.data);

        // A null result means no complete payload exists yet, so nothing is dispatched.
        if (payload != null)
        {
            // The message's type value is cast straight to NetworkEvent, and the connection serves
            // as the sender whose id is looked up.
            DispatchPayloadCommand<UnityEngine.Networking.NetworkConnection>((NetworkEvent)message.type, connection, payload);
        }
    }
}
