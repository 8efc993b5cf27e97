/*
 * On execution, sends the current user's username through the injected network dispatcher as a
 * RegisterPlayerName event.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class RegisterPlayerNameCommand : IDispatchableCommand, ICommand
{
    [Inject]
    public INetworkCommandDispatcher Services { private get; set; }

    public void Execute()
    {
        Services.DispatchCommandOne(NetworkEvent.RegisterPlayerName, new StringMessage(Authentication.User.Instance().Username));
    }
}
