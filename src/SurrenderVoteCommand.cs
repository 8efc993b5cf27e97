/*
 * Sends the player's surrender vote over the network: Inject stores the bool and returns the
 * command, and Execute wraps it in a BoolMessage for SurrenderVoteCast.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class SurrenderVoteCommand : IInjectableCommand<bool>
{
    [Inject]
    internal INetworkCommandDispatcher EventDispatcher { private get; set; }

    /// <summary>
    /// Stays false if Execute runs before Inject.
    /// </summary>
    private bool param;

    public ICommand Inject(bool param)
    {
        this.param = param;
        return this;
    }

    public void Execute()
    {
        var message = new BoolMessage(this.param);
        EventDispatcher.DispatchCommandOne(RCNetwork.Events.NetworkEvent.SurrenderVoteCast, message);
    }
}
