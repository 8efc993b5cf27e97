/*
 * Finishes the tutorial: Execute records completion with the achievement manager, shows the
 * loading screen and runs five steps through a SerialTaskCollection on the shared TaskRunner. The
 * steps are unlock, profile save, sync, progress fetch and finalize. Each of the first four sets
 * its own flag when its request completes, and the finalize step checks those flags before hiding
 * the screen and returning to the garage. All four injected properties must be set before Execute
 * runs.
 */
using System.Collections;
using Achievements;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class TutorialCompletionCommand : ICommand
{
    public TutorialCompletionCommand()
    {
    }

    [Inject]
    internal WorldSwitchController GameSession
    {
        private get
        {
            return _gameSession;
        }

        set
        {
            _gameSession = value;
        }
    }


    [Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return _serviceRequests;
        }

        set
        {
            _serviceRequests = value;
        }
    }


    [Inject]
    internal LoadingScreenController Settings
    {
        private get
        {
            return _settings;
        }

        set
        {
            _settings = value;
        }
    }

    [Inject]
    internal IAchievementManager Achievements
    {
        private get
        {
            return _achievements;
        }

        set
        {
            _achievements = value;
        }
    }

    public void Execute()
    {
        Achievements.CompletedTutorial();

        Settings.Show("loading_basetutorial", false);

        var tasks = new SerialTaskCollection();
        tasks.Add(UnlockTask());
        tasks.Add(SaveProgress());
        tasks.Add(Sync());
        tasks.Add(FetchProgress());
        tasks.Add(FinalizeTask());

        TaskRunner.Instance.Run(tasks);
    }

    IEnumerator FinalizeTask()
    {
        // Yields one frame per pass and keeps waiting only while _profileSaved, _syncDone and
        // _progressFetched are all false and _unlockDone is true. Once any of the first three is
        // set, or unlock is not done, it proceeds.
        while (_profileSaved == false && _syncDone == false && _progressFetched == false && _unlockDone)
            yield return null;

        Settings.Hide("loading_basetutorial");
        GameSession.ReturnToGarage();
    }

    IEnumerator Sync()
    {
        var syncRequest = ServiceRequests.Create<ICommandRequest>();
        // The created request must implement IAnswerOnComplete for the cast; yielding the wrapper
        // hands it to the runner, and the flag is set after it completes.
        syncRequest.Inject(new CubePermissions(false, false, true));
        var syncTask = new TaskService((IAnswerOnComplete)syncRequest);

        yield return syncTask;

        _syncDone = true;
    }

    IEnumerator FetchProgress()
    {
        var progressRequest = ServiceRequests.Create<IProfileRequestUint>();
        // This request is executed here before being wrapped, and the flag is set once the wrapper
        // finishes.
        progressRequest.Execute();
        var fetchTask = new TaskService<GameSetupData>(progressRequest);

        yield return fetchTask;

        _progressFetched = true;
    }

    IEnumerator SaveProgress()
    {
        var profileRequest = ServiceRequests.Create<IPhotonOperation>();
        var saveTask = new TaskService((IAnswerOnComplete)profileRequest);

        yield return saveTask;

        _profileSaved = true;
    }

    ITask UnlockTask()
    {
        var unlockRequest = ServiceRequests.Create<UnlockRequest>();
        // Errors go to ErrorReporter.pdf, and the answer callback sets _unlockDone; the request
        // itself is returned as the step, and the as-cast yields null if it is not an ITask.
        unlockRequest.SetAnswer(new ServiceAnswer<bool>(OnUnlockAnswered, ErrorReporter.pdf));

        return unlockRequest as ITask;
    }

    /// <summary>
    /// The result is ignored: the flag is set whether the unlock answered true or false.
    /// </summary>
    void OnUnlockAnswered(bool result)
    {
        _unlockDone = true;
    }

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    WorldSwitchController _gameSession;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    IServiceRequestFactory _serviceRequests;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    LoadingScreenController _settings;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    IAchievementManager _achievements;

    /// <summary>
    /// Step-completion flags start false, and each is set once by its step and read by
    /// FinalizeTask.
    /// </summary>
    bool _syncDone;
    bool _unlockDone;
    bool _progressFetched;
    bool _profileSaved;
}
