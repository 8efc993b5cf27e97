/// <summary>
/// Logs a looked-up message to the console, then tells the anti-cheat client runtime that the
/// connection was reset.
/// </summary>
internal sealed class ConnectionResetCommand : Svelto.Command.Dispatcher.IDispatchableCommand, Svelto.Command.ICommand {
    public ConnectionResetCommand() {
    }
    public void Execute() {
        Utility.Console.Log(StringLookup.Lookup(1458723780));
        EasyAntiCheat.Client.Hydra.Runtime.ConnectionReset();
    }
}
