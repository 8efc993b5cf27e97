/*
 * Executing sends RequestEqualizerModel with an empty MessageBase through DispatchCommandOne, so
 * MessageSender must be injected first.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using RCNetwork.Events;

internal sealed class RequestEqualizerModelCommand : IDispatchableCommand, Svelto.Command.ICommand
{
	[Inject]
	public INetworkCommandDispatcher MessageSender
	{
		private get;
		set;
	}

	public void Execute()
	{
		this.MessageSender.DispatchCommandOne(NetworkEvent.RequestEqualizerModel, new MessageBase());
	}
}
