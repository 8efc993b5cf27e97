/*
 * Executing sends a respawn-point request with an empty message through the injected network
 * dispatcher.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.IoC;

internal sealed class RequestRespawnCommand : ICommand
{
    [Inject]
    internal INetworkCommandDispatcher EventDispatcher {private  get; set; }
    
    public void Execute()
    {
        EventDispatcher.DispatchCommandOne(NetworkEvent.RequestRespawnPoint, new MessageBase());
    }
}
