using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;

/// <summary>
/// Runs on the game server's answer to ValidateGameGuidCommand (GameGuidValidated): the answer's
/// byte is nonzero when the server accepted the game's GUID, and the lobby's match is then active
/// (it loads the battle); a refusal fails the lobby's connection.
/// </summary>
internal sealed class GuidValidatedCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private ByteValueSerializer answer;

    [Inject]
    internal PhotonLobby Lobby { private get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        answer = dependency as ByteValueSerializer;
        return this;
    }

    public void Execute()
    {
        if (answer.value != 0)
        {
            Utility.Console.Log("[GuidValidatedCommand] game GUID accepted");
            Lobby.MarkMatchActive();
        }
        else
        {
            Utility.Console.LogWarning("[GuidValidatedCommand] game GUID refused");
            Lobby.OnConnectionFailed();
        }
    }
}
