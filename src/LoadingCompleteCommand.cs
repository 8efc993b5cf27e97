/*
 * Dispatches a LoadingComplete network command carrying the current user's username through the
 * injected dispatcher.
 */
using Svelto.Command;
using Svelto.IoC;
using RCNetwork.Events;
using Authentication;

internal sealed class LoadingCompleteCommand : ICommand
{
    [Inject]
    public INetworkCommandDispatcher Dispatcher { private get; set; }

    public void Execute()
    {
        this.Dispatcher.DispatchCommandOne(NetworkEvent.LoadingComplete, new StringMessage(User.Instance().Username));
    }
}
