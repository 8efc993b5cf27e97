/*
 * Checks the server for a new deployment every 300 seconds of accumulated tick time. When the
 * answer is flagged, it shows a dialog whose only button quits the application.
 */
using System;
using System.Diagnostics;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker.Legacy;
using Utility;

internal sealed class ServerVersionWatchdog : ITickable, ITickableBase
{
    [Inject]
    public RequestFactoryHost ServiceRequests
    {
        private get
        {
            RequestFactoryHost factory = _serviceRequests;
            return factory;
        }
        set
        {
            _serviceRequests = value;
        }
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private RequestFactoryHost _serviceRequests;
    private float _elapsed;

    /// <summary>
    /// The timer resets to 0 rather than subtracting 300, so any overshoot is dropped; for example,
    /// 299.9 plus a 0.25 tick loses 0.15. The first check comes after 300 seconds, not at startup.
    /// </summary>
    void ITickable.Tick(float deltaTime)
    {
        _elapsed += deltaTime;
        if (_elapsed >= 300f)
        {
            _elapsed = 0f;
            CheckVersion();
        }
    }

    private void CheckVersion()
    {
        ServiceRequests.Create<VersionCheckRequest>().SetAnswer(new ServiceAnswer<FlaggedMessage>(OnVersionCheckDone, OnVersionCheckFailed)).Execute();
    }

    private void OnVersionCheckFailed(ServiceBehaviour behaviour)
    {
        ErrorReporter.pdf(behaviour);
    }

    /// <summary>
    /// A disabled flag means there is no new deployment, so nothing is shown. Otherwise the message
    /// label becomes the dialog body and the quit string becomes its button.
    /// </summary>
    private void OnVersionCheckDone(FlaggedMessage message)
    {
        if (!message.GetEnabled())
        {
            return;
        }
        Utility.Console.Log("UpdateCheck found new deployment");
        Action delegReject = delegate
        {
            Utility.Console.Log("MPA Update user cloicked Quit");
            UnityEngine.Application.Quit();
        };
        DialogOptions dialog = new DialogOptions(StringTableBase<StringTable>.Instance.GetString("core.mpaupdate.dialog.title"), message.GetLabel(), StringTableBase<StringTable>.Instance.GetString("core.mpaupdate.dialog.quit"), delegReject);

        ErrorReporter.pdg(dialog, null, true);
    }
}
