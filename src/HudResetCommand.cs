/*
 * Command whose execution makes the injected lobby leave its queue.
 */
using Svelto.Command;
using Svelto.IoC;

sealed class HudResetCommand : ICommand
{
    [Inject]
    internal PhotonLobby PitModeController { private get; set; }

    public void Execute()
    {
        PitModeController.LeaveQueue();
    }
}
