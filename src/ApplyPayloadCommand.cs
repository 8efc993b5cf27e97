/*
 * Command that takes a FlagListMessage as its dependency and, when executed, ticks the injected
 * timer with the message id and then passes on the message flags.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;




internal sealed class ApplyPayloadCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
	[Inject]
    internal ProgressTimer Services { private get; set; }

	private FlagListMessage _message;

	public IDispatchableCommand Inject(object dependency)
	{
		// A dependency of any other type leaves the message null; returning this lets Inject and
		// Execute be chained.
		this._message = dependency as FlagListMessage;
		return this;
	}

	public void Execute()
	{
		this.Services.Tick(this._message.GetId());
		this.Services.ProcessFlags(this._message.GetFlags());
	}
}
