/*
 * Passes connection callbacks on to the event dispatcher. On connect, connect failure and
 * disconnect it logs the stored host and port and dispatches the matching NetworkEvent, adding the
 * error text on failure. SetServerEndpoint should run before a connection starts; otherwise the
 * logs show an empty host and port 0. OnConnecting does nothing.
 */
using RCNetwork.Events;
using Svelto.Command.Dispatcher;

internal sealed class NetworkConnectionHandler : NetworkListenerBase
{
    IEventDispatcher _dispatcher;
    string           _host;
    int              _port;

    public NetworkConnectionHandler(IEventDispatcher dispatcher)
    {
        _dispatcher = dispatcher;
    }

    public void SetServerEndpoint(string host, int port)
    {
        _host = host;
        _port = port;
    }

    public void OnConnected()
    {
        Utility.Console.Log(StringLookup.Lookup(1458728737) + _host + StringLookup.Lookup(1458735671) + _port);
        _dispatcher.Dispatch<NetworkEvent>(NetworkEvent.OnConnectedToServer);
    }

    public void OnConnectFailed(string error)
    {
        Utility.Console.Log(StringLookup.Lookup(1458728704) + error + StringLookup.Lookup(1458735671) + _host + StringLookup.Lookup(1458735671) + _port);
        _dispatcher.Dispatch<NetworkEvent>(NetworkEvent.OnFailedToConnectToServer, new object[] { error });
    }

    public void OnConnecting()
    {
    }

    public void OnDisconnected()
    {
        Utility.Console.Log(StringLookup.Lookup(1458728784) + _host + StringLookup.Lookup(1458735671) + _port);
        _dispatcher.Dispatch<NetworkEvent>(NetworkEvent.OnDisconnectedFromServer);
    }
}
