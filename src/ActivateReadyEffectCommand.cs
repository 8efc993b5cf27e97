/*
 * Forwards a received remote event as an ActivateReadyEffect network event aimed at that event's
 * player. Inject must run first, because Execute reads the stored event.
 */
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ActivateReadyEffectCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[Inject]
	internal INetworkEventDispatcher EventBus { private get; set; }

	public IDispatchableCommand Inject(object eventobject)
	{
		_parameter = (eventobject as RemoteEvent);
		return this;
	}

	public void Execute()
	{
		EventBus.DispatchIntEventAlt(NetworkEvent.ActivateReadyEffect, _parameter.playerId, _parameter);
	}

	private RemoteEvent _parameter;
}
