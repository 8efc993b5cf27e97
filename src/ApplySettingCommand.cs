/*
 * Command that stores a spectate flag and, on Execute, sets the injected GameStateHolder to true
 * and then starts a mode switch on the injected WorldSwitchController with that flag. The injected
 * properties must be assigned before Execute, because the getters return the fields unchecked.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ApplySettingCommand : IInjectableCommand<bool> {
	[Inject]
	internal WorldSwitchController Settings {
		private get {
			return settings;
		}
		set {
			settings = value;
		}
	}
	[Inject]
	internal INetworkCommandDispatcher EventBus {
		private get {
			return eventBus;
		}
		set {
			eventBus = value;
		}
	}
	[Inject]
	internal GameStateHolder UiService {
		private get {
			return uiService;
		}
		set {
			uiService = value;
		}
	}
	private WorldSwitchController settings;
	private INetworkCommandDispatcher eventBus;
	private GameStateHolder uiService;
	private bool spectate;
	public ApplySettingCommand() {
		spectate = false;
	}
	/// <summary>
	/// Returns the command itself so the caller can run it. If Inject is never called, the flag
	/// stays false from the constructor.
	/// </summary>
	public ICommand Inject(bool spectate) {
		this.spectate = spectate;
		return this;
	}
	public void Execute() {
		UiService.Set(true);
		Settings.StartModeSwitch(spectate);
	}
}
