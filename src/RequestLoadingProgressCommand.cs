/*
 * When executed, sends a RequestLoadingProgressAllUsers network event with an empty MessageBase
 * through the injected dispatcher, which must be set before Execute.
 */
using System.Diagnostics;
using RCNetwork.Events;
using Svelto.Command;
using Svelto.IoC;

internal sealed class RequestLoadingProgressCommand : ICommand
{
	[Inject]
	public INetworkCommandDispatcher NetworkSender
	{
		private get
		{
			return this.networkSender;
		}
		set
		{
			this.networkSender = value;
		}
	}

	public void Execute()
	{
		this.NetworkSender.DispatchCommandOne(NetworkEvent.RequestLoadingProgressAllUsers, new MessageBase());
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher networkSender;
}
