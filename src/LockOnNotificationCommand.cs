/*
 * Command that sends the injected ItemSnapshot to the network dispatcher as a LockOnNotification
 * event. Inject must run before Execute.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class LockOnNotificationCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	private ItemSnapshot _snapshot;

	[Inject]
	public INetworkCommandDispatcher EventBus { private get; set; }

	public IDispatchableCommand Inject(object dependency)
	{
		// The as cast gives null when the dependency is not an ItemSnapshot, and Execute would
		// then send that null.
		_snapshot = dependency as ItemSnapshot;
		return this;
	}

	public void Execute()
	{
		EventBus.DispatchCommandOne(NetworkEvent.LockOnNotification, _snapshot);
	}
}
