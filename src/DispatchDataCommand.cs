/*
 * Forwards a CompactPayload's mode and value to the injected PlayerEventHub as a progress change.
 * Inject uses an as-cast, so any other dependency leaves the payload null and Execute then throws.
 */
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class DispatchDataCommand : IDispatchableCommandWithDependency, IDispatchableCommand, Svelto.Command.ICommand
{
	[Inject]
	internal PlayerEventHub MessageBus
	{
		private get
		{
			return this.messageBus;
		}
		set
		{
			this.messageBus = value;
		}
	}

	public IDispatchableCommand Inject(object dependency)
	{
		this.payload = (dependency as CompactPayload);
		return this;
	}

	public void Execute()
	{
		this.MessageBus.RaiseProgressChanged(this.payload.Mode, this.payload.Value);
	}

	private PlayerEventHub messageBus;

	private CompactPayload payload;
}
