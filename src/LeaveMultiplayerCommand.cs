/*
 * A command that leaves the multiplayer lobby. It shows a leaving message, runs an
 * ApplySettingCommand injected with true, marks the injected session ready and removes any
 * multiplayer loading screen. Its three properties are filled by the IoC container and must be set
 * before Execute.
 */
using Svelto.Command;

internal sealed class LeaveMultiplayerCommand : Svelto.Command.Dispatcher.IDispatchableCommand, ICommand
{
    [Svelto.IoC.Inject]
    internal ICommandFactory CommandFactory { private get; set; }
    [Svelto.IoC.Inject]
    internal WeaponsStartup GameSession { private get; set; }
    [Svelto.IoC.Inject]
    internal WorldSwitchController DisplayService { private get; set; }
    public void Execute()
    {
        Utility.Console.LogWarning( "QuitLobbyCommand Executed" );
        this.DisplayService.SetLoadingMessage( StringTableBase<StringTable>.Instance.GetString( "HUD_SERVICE_POPUP_MULTIPLAYER_LOBBY_LEAVING" ) );
        this.CommandFactory.Build<ApplySettingCommand>().Inject( true ).Execute();
        this.GameSession.MarkReady();
        // FindObjectOfType returns null when no active loading screen exists; otherwise the
        // screen's whole root hierarchy is destroyed, not only the screen itself.
        MultiplayerLoadingScreen multiplayerLoadingScreen = UnityEngine.Object.FindObjectOfType<MultiplayerLoadingScreen>();
        if (multiplayerLoadingScreen != null)
        {
            UnityEngine.Object.Destroy( multiplayerLoadingScreen.transform.root.gameObject );
        }
    }
}
