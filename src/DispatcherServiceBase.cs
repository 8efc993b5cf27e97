using Svelto.Command;
using Svelto.IoC;

/// <summary>
/// Base of the dispatcher service: ticked once a frame, and handed the startup message, for which
/// the subclass builds its command once and then injects the message into it.
/// </summary>
internal abstract class DispatcherServiceBase : IDispatcherService
{
	private bool startupBuilt;

	[Inject]
	internal ICommandFactory CommandFactory { get; set; }

	public abstract void Tick();

	protected abstract void BuildStartup();

	protected abstract void InjectStartup(StringMessage message);

	public void OnStartupMessage(StringMessage message)
	{
		if (!startupBuilt)
		{
			BuildStartup();
			startupBuilt = true;
		}
		InjectStartup(message);
	}
}
