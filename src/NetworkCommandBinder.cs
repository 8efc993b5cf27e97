/*
 * Base for classes that wire network events to commands made by a command factory.
 * RegisterCommands binds the failed-to-connect and disconnected states, and
 * RegisterGameServerEvents binds game-server events, with the connection to a game server bound to
 * three commands. Subclasses supply the connect and disconnect handling.
 */
using RCNetwork;
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;

internal abstract class NetworkCommandBinder
{
    public abstract void OnNetworkConnect(string address, int port, NetworkConfig networkConfig);

    public abstract void OnNetworkDisconnect();

    protected NetworkCommandBinder()
    {
    }

    protected void RegisterCommands(ICommandFactory factory, IEventDispatcher networkStateDispatcher)
    {
        this.AddNetworkStateListeners(factory, networkStateDispatcher);
    }

    private void AddNetworkStateListeners(ICommandFactory factory, IEventDispatcher networkStateDispatcher)
    {
        // A failed connection runs ResetSaveCommand and a disconnect runs LaunchGameCommand, each
        // built once here at registration.
        networkStateDispatcher.Add<NetworkEvent>(NetworkEvent.OnFailedToConnectToServer, (IDispatchableCommand)factory.Build<ResetSaveCommand>());
        networkStateDispatcher.Add<NetworkEvent>(NetworkEvent.OnDisconnectedFromServer, (IDispatchableCommand)factory.Build<LaunchGameCommand>());
    }

    protected void RegisterGameServerEvents(INetworkCommandDispatcher dispatcher, ICommandFactory factory)
    {
        dispatcher.DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.GameGuidValidated, (IDispatchableCommand)factory.Build<GuidValidatedCommand>());
        // OnConnectedToGameServer gets a guid check that carries a ByteValueSerializer payload,
        // plus player-name registration and a connection reset that have no payload type.
        dispatcher.DispatchNetworkCommand<ByteValueSerializer>(NetworkEvent.OnConnectedToGameServer, (IDispatchableCommand)factory.Build<ValidateGameGuidCommand>());
        dispatcher.DispatchNetworkCommand(NetworkEvent.OnConnectedToGameServer, (IDispatchableCommand)factory.Build<RegisterPlayerNameCommand>());
        dispatcher.DispatchNetworkCommand(NetworkEvent.OnConnectedToGameServer, (IDispatchableCommand)factory.Build<ConnectionResetCommand>());
        dispatcher.DispatchNetworkCommand<PlayerScoreData>(NetworkEvent.BroadcastLoadingProgress, (IDispatchableCommand)factory.Build<LoadingProgressCommand>());
    }
}
