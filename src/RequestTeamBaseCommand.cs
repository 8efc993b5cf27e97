/*
 * Sends a RequestTeamBaseModel network event with an empty MessageBase through the injected
 * dispatcher when executed.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using RCNetwork.Events;

internal sealed class RequestTeamBaseCommand : IDispatchableCommand {
	[Inject]
	public INetworkCommandDispatcher EventBus {
		private get {
			return eventBus;
		}
		set {
			eventBus = value;
		}
	}
	private INetworkCommandDispatcher eventBus;
	public void Execute() {
		EventBus.DispatchCommandOne(NetworkEvent.RequestTeamBaseModel, new MessageBase());
	}
}
