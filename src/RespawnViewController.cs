/*
 * Shows a ready-to-respawn view when the player event hub reports a count change, and hides it
 * after sending a respawn request command. ShowRespawnView stores the view and subscribes, so it
 * must run before ExecuteRespawn.
 */
using Simulation;
using Svelto.Command;
using Svelto.IoC;

internal sealed class RespawnViewController
{
    [Inject] internal ICommandFactory Commands      { private get; set; }
    [Inject] internal PlayerEventHub  RespawnEvents { private get; set; }
    ReadyToRespawnView readyToRespawnView;

    internal void ShowRespawnView(ReadyToRespawnView readyToRespawnView)
    {
        this.readyToRespawnView = readyToRespawnView;
        this.RespawnEvents.AddCountChanged(OnStartKillFieldMode);
    }

    /// <summary>
    /// The player id is ignored, so any reported change shows the view.
    /// </summary>
    private void OnStartKillFieldMode(int pId)
    {
        //Show respawn UI
        this.readyToRespawnView.gameObject.SetActive(true);
    }

    internal void ExecuteRespawn()
    {
        var cmd = Commands.Build<RequestRespawnCommand>();
        cmd.Execute();

        this.readyToRespawnView.gameObject.SetActive(false);
    }
}
