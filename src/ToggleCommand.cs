/*
 * A command that asks the injected PhotonLobby to request matchmaking with the flag stored by
 * Inject.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ToggleCommand : IInjectableCommand<bool>, ICommand
{
    [Inject]
    internal PhotonLobby Service { private get; set; }

    public void Execute()
    {
        this.Service.RequestMatchmaking(this.matchmakingFlag);
    }

    /// <summary>
    /// Inject has to run before Execute, or Execute sends the default false.
    /// </summary>
    public ICommand Inject(bool value)
    {
        this.matchmakingFlag = value;
        return this;
    }

    private bool matchmakingFlag;
}
