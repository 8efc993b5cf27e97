/// <summary>
/// Logs, sends an InstantiatePlayerInput network command with an empty message, and then pauses
/// firing on the injected AimTicker, so the network send always comes before firing pauses.
/// </summary>
internal sealed class SpawnPlayerCommand : global::Svelto.Command.Dispatcher.IDispatchableCommand, global::Svelto.Command.ICommand
{
    [global::Svelto.IoC.InjectAttribute]
    public INetworkCommandDispatcher Messenger { private get; set; }
    [global::Svelto.IoC.InjectAttribute]
    public AimTicker GameState { private get; set; }

    public void Execute()
    {
      Utility.Console.Log(StringLookup.Lookup(1458759198));
      Messenger.DispatchCommandOne(RCNetwork.Events.NetworkEvent.InstantiatePlayerInput, new global::MessageBase());
      GameState.PauseFiring();
    }
}
