/*
 * Shows a connection-lost dialog unless a game-state result is already set. Execute logs an error,
 * blocks keyboard shortcuts and opens the dialog built in the constructor. Pressing the dialog's
 * button records a client disconnect and runs ApplySettingCommand.
 */
using Simulation;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

internal sealed class ConnectionLostCommand : IDispatchableCommand, ICommand
{
	public ConnectionLostCommand()
	{
		this.mMessageBox = new DialogOptions(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754674)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458824588)), StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550)), delegate()
		{
			// hasDisconnected makes the button act only once, however often it is pressed. The
			// delegate reads the injected properties when the button is pressed, after injection
			// has filled them.
			if (!this.hasDisconnected)
			{
				this.GameSession.Set(GameStateResult.DisconnectByClient);
				ApplySettingCommand applySettingCommand = this.CommandFactory.Build<ApplySettingCommand>();
				applySettingCommand.Execute();
				this.hasDisconnected = true;
			}
		});
	}

	[Inject]
	public WorldSwitchController ConnectionState { private get; set; }

	[Inject]
	public ScreenNavigator2 ShortCutController { private get; set; }

	[Inject]
	public ICommandFactory CommandFactory { private get; set; }

	[Inject]
	public GameStateHolder GameSession { private get; set; }

	public void Execute()
	{
		if (this.GameSession.IsSet())
		{
			return;
		}
		Logger.LogError(StringLookup.Lookup(1458824684), StringLookup.Lookup(1458824648), null, null);
		this.ShortCutController.SetShortCutPolicy(ShortCutMode.NoKeyboardInputAllowed);
		ErrorReporter.pdg(this.mMessageBox, null, true);
	}

	private DialogOptions mMessageBox;

	private bool hasDisconnected;
}
