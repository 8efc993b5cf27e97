/*
 * Pings the session host as a coroutine and then reports a connection problem to the player.
 * Inject stores the server name and returns the command itself. Execute then starts PingServer on
 * TaskRunner with a five-second limit. When the ping completes or the limit passes,
 * ShowConnectionError logs the host, port and server name. It then opens an error dialog whose
 * text depends on whether the limit was reached.
 */
using System.Collections;
using Svelto.Command;
using Svelto.IoC;

internal sealed class PingServerCommand : IInjectableCommand<string>, ICommand
{
    private string _serverName;
    /// <summary>
    /// Measured in seconds of Unity game time against Time.time, so it follows the time scale.
    /// </summary>
    private float _timeout = 5f;

    [Inject]
    public WorldSwitchController GameModeService { private get; set; }

    [Inject]
    public GuiScreenService ShortCutManager { private get; set; }

    [Inject]
    public ICommandFactory CommandFactory { private get; set; }

    [Inject]
    public NetworkSessionInfo ServerInfo { private get; set; }

    public ICommand Inject(string serverName)
    {
        _serverName = serverName;
        return this;
    }

    public void Execute()
    {
        TaskRunner.Instance.Run(PingServer(_timeout));
    }

    private void ShowConnectionError(bool timedOut)
    {
        AnalyticsEvents.SendError(StringLookup.Lookup(1458710914));
        string title;
        string body;
        if (timedOut)
        {
            Logger.Log(string.Concat(new object[]
            {
                StringLookup.Lookup(1458720756), ServerInfo.GetHost(), StringLookup.Lookup(1458756115), ServerInfo.GetPort(),
                StringLookup.Lookup(1458720575), _serverName, StringLookup.Lookup(1458743056)
            }), StringLookup.Lookup(1458720544), null, null);
            title = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754674));
            body = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720639));
        }
        else
        {
            Logger.Log(string.Concat(new object[]
            {
                StringLookup.Lookup(1458720600), ServerInfo.GetHost(), StringLookup.Lookup(1458756115), ServerInfo.GetPort(),
                StringLookup.Lookup(1458720575), _serverName, StringLookup.Lookup(1458743056)
            }), StringLookup.Lookup(1458720544), null, null);
            title = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458754674));
            body = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458720421));
        }

        // The localized body holds placeholders, which are replaced with the host, the port and
        // the server name in turn.
        body = body.Replace(StringLookup.Lookup(1458720509), ServerInfo.GetHost());
        body = body.Replace(StringLookup.Lookup(1458720502), ServerInfo.GetPort().ToString());
        body = body.Replace(StringLookup.Lookup(1458720485), _serverName);

        // Keyboard shortcuts are disabled before the dialog opens; the dialog's OK action does
        // nothing.
        ShortCutManager.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);

        string okText = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458748550));
        DialogOptions dialog = new DialogOptions(title, body, okText, delegate { });
        ErrorReporter.pdg(dialog, null, true);
    }

    private IEnumerator PingServer(float timeout)
    {
        UnityEngine.Ping ping = new UnityEngine.Ping(ServerInfo.GetHost());
        float startTime = UnityEngine.Time.time;
        bool timedOut = false;

        // The timeout is checked only after a frame has been yielded. A ping that finishes by then
        // never sets timedOut, and the error dialog follows in either case.
        while (!ping.isDone)
        {
            yield return null;

            if (UnityEngine.Time.time - startTime > timeout)
            {
                timedOut = true;
                break;
            }
        }

        ShowConnectionError(timedOut);
    }
}
