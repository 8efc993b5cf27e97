/*
 * Dispatcher service that forwards each tick to the injected observable and, at startup, builds a
 * free-respawn handler and runs it with the startup message.
 */
using Svelto.IoC;

internal sealed class DispatcherBehaviour : DispatcherServiceBase, IDispatcherService {
	private FreeRespawnPointHandler _handler;

	[Inject]
	public DispatcherTickObservable Dispatcher { private get; set; }

	public override void Tick() {
		Dispatcher.Dispatch();
	}

	protected override void BuildStartup() {
		_handler = CommandFactory.Build<FreeRespawnPointHandler>();
	}

	protected override void InjectStartup(StringMessage message) {
		// Relies on BuildStartup having run first, since _handler is null until then.
		_handler.Inject(message);
		_handler.Execute();
	}
}
