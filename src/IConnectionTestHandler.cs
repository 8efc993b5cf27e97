using LobbyServiceLayer;

/// <summary>
/// The lobby event that starts a connection test with a host.
/// </summary>
internal interface IConnectionTestHandler : IClanEventHandlerTyped<Host, NetworkConfig>, IEventSource
{
}
