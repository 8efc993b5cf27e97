/*
 * Command that forwards a payload to the network service as an EACMessage event; Inject must run
 * before Execute to supply the payload.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class SendEACMessageCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private INetworkCommandDispatcher _networkService;
    private SerializedPayload _eacData;

    [Inject]
    public INetworkCommandDispatcher NetworkService
    {
        private get
        {
            return this._networkService;
        }
        set
        {
            this._networkService = value;
        }
    }

    public IDispatchableCommand Inject(object data)
    {
        // Data of any other type becomes null here, and Inject returns the command so calls can be
        // chained.
        this._eacData = data as SerializedPayload;
        return (IDispatchableCommand)this;
    }

    public void Execute()
    {
        this.NetworkService.DispatchCommandOne(NetworkEvent.EACMessage, this._eacData);
    }
}
