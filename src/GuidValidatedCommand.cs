using Svelto.Command;
using Svelto.Command.Dispatcher;

/// <summary>
/// Runs on the game server's answer to ValidateGameGuidCommand (GameGuidValidated) and logs it;
/// the answer's byte is nonzero when the server accepted the game's GUID.
/// </summary>
internal sealed class GuidValidatedCommand : IDispatchableCommandWithDependency, IDispatchableCommand, ICommand
{
    private ByteValueSerializer answer;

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
        }
        else
        {
            Utility.Console.LogWarning("[GuidValidatedCommand] game GUID refused");
        }
    }
}
