/*
 * Dispatches a GetClientPings network command carrying the ChannelMessage passed to Inject, which
 * has to be called before Execute.
 */
using RCNetwork.Events;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

sealed class RequestClientPingsCommand : IDispatchableCommandWithDependency
{
	INetworkCommandDispatcher _networkService;
	ChannelMessage _dependency;

	[Inject]
	public INetworkCommandDispatcher NetworkService
	{
		private get
		{
			return _networkService;
		}
		set
		{
			_networkService = value;
		}
	}

	public void Execute()
	{
		NetworkService.DispatchCommandOne(NetworkEvent.GetClientPings, _dependency);
	}

	public IDispatchableCommand Inject(object dependency)
	{
		// Any dependency that is not a ChannelMessage becomes null through the as cast.
		_dependency = dependency as ChannelMessage;
		return this;
	}
}
