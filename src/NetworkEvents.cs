/*
 * Holds seven private events, each with an add method, a remove method and a Raise method. Outside
 * code can subscribe and fire through these methods but cannot replace or clear a handler list.
 * Raise methods call handlers synchronously, in subscription order, on the calling thread, and do
 * nothing when no handler is attached.
 */
using System;

internal sealed class NetworkEvents
{
    private event Action<PackageRecord> _packetReceived;
    private event Action _connected;
    private event Action _disconnected;
    private event Action _joined;
    private event Action _left;
    private event Action _failed;
    private event Action<string> _messageReceived;

    /// <summary>
    /// Adding the same handler twice makes it run twice per raise; removing a handler that was
    /// never added leaves the list unchanged.
    /// </summary>
    public void AddPacketReceivedHandler(Action<PackageRecord> handler)
    {
        _packetReceived += handler;
    }

    public void RemovePacketReceivedHandler(Action<PackageRecord> handler)
    {
        _packetReceived -= handler;
    }

    public void AddConnectedHandler(Action handler)
    {
        _connected += handler;
    }

    public void RemoveConnectedHandler(Action handler)
    {
        _connected -= handler;
    }

    public void AddDisconnectedHandler(Action handler)
    {
        _disconnected += handler;
    }

    public void RemoveDisconnectedHandler(Action handler)
    {
        _disconnected -= handler;
    }

    public void AddJoinedHandler(Action handler)
    {
        _joined += handler;
    }

    public void RemoveJoinedHandler(Action handler)
    {
        _joined -= handler;
    }

    public void AddLeftHandler(Action handler)
    {
        _left += handler;
    }

    public void RemoveLeftHandler(Action handler)
    {
        _left -= handler;
    }

    public void AddFailedHandler(Action handler)
    {
        _failed += handler;
    }

    public void RemoveFailedHandler(Action handler)
    {
        _failed -= handler;
    }

    public void AddMessageHandler(Action<string> handler)
    {
        _messageReceived += handler;
    }

    public void RemoveMessageHandler(Action<string> handler)
    {
        _messageReceived -= handler;
    }

    /// <summary>
    /// The PackageRecord is created only when a handler is attached, and every handler receives
    /// that same instance.
    /// </summary>
    public void RaisePacketReceived(byte[] header, byte[] payload, string sender, int channel, uint sequence)
    {
        if (_packetReceived != null)
        {
            _packetReceived(new PackageRecord(header, payload, sender, channel, sequence));
        }
    }

    /// <summary>
    /// If a handler throws, the handlers after it are skipped and the exception reaches the caller;
    /// this holds for each Raise method.
    /// </summary>
    public void RaiseConnected()
    {
        if (_connected != null)
        {
            _connected();
        }
    }

    public void RaiseDisconnected()
    {
        if (_disconnected != null)
        {
            _disconnected();
        }
    }

    public void RaiseJoined()
    {
        if (_joined != null)
        {
            _joined();
        }
    }

    public void RaiseFailed()
    {
        if (_failed != null)
        {
            _failed();
        }
    }

    public void RaiseLeft()
    {
        if (_left != null)
        {
            _left();
        }
    }

    public void RaiseMessageReceived(string message)
    {
        if (_messageReceived != null)
        {
            _messageReceived(message);
        }
    }
}
