/*
 * Startup command that shows a loading screen, runs four service steps in sequence and then
 * returns to the garage. The steps preload a Photon operation, send a permissions command, load
 * the game setup, and finally hide the loading screen and call ReturnToGarage. If a step fails,
 * the loading screen is hidden and an error dialog is shown, whose retry action shows the screen
 * again and restarts all four steps from the first.
 */
using System;
using System.Collections;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class StartupCommand2 : ICommand
{
    private WorldSwitchController _session;
    private IServiceRequestFactory _requestFactory;
    private LoadingScreenController _navigator;

    [Inject]
    internal WorldSwitchController Session
    {
        private get { return _session; }
        set { _session = value; }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get { return _requestFactory; }
        set { _requestFactory = value; }
    }

    [Inject]
    internal LoadingScreenController Navigator
    {
        private get { return _navigator; }
        set { _navigator = value; }
    }

    public void Execute()
    {
        // Show and Hide use the same looked-up key, so a later Hide closes this loading screen.
        Navigator.Show(StringLookup.Lookup(1458755291), false);
        RunTasks();
    }

    private void RunTasks()
    {
        // A serial collection runs the steps one after another, so the garage is reached only
        // after the game setup has loaded.
        SerialTaskCollection tasks = new SerialTaskCollection();
        tasks.Add(PreloadTask());
        tasks.Add(SendPermissionsTask());
        tasks.Add(LoadGameSetupTask());
        tasks.Add(HideLoadingTask());
        // OnTaskFailed is the failure callback; no second callback is given.
        TaskRunner.Instance.AllocateNewTaskRoutine().SetEnumerator(tasks).Start(new Action<PausableTaskException>(OnTaskFailed), (Action)null);
    }

    private void OnTaskFailed(PausableTaskException exception)
    {
        Navigator.Hide(StringLookup.Lookup(1458755291));
        // The failure must wrap a ServiceException, such as the one ThrowServiceException raises,
        // because its behaviour supplies the dialog texts and the alternative action.
        ServiceBehaviour behaviour = (exception.InnerException as ServiceException)._serviceBehaviour;
        // Retry reruns every step, including those that had already succeeded.
        DialogOptions options = new DialogOptions(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText, () =>
        {
            Navigator.Show(StringLookup.Lookup(1458755291), false);
            RunTasks();
        }, behaviour.Alternative);
        ErrorReporter.pdg(options, null, true);
    }

    private IEnumerator HideLoadingTask()
    {
        Navigator.Hide(StringLookup.Lookup(1458755291));
        // ReturnToGarage runs only after the loading screen is hidden; the single yield lets the
        // collection treat this as a step.
        Session.ReturnToGarage();
        yield return null;
    }

    private IEnumerator SendPermissionsTask()
    {
        // The request gets a CubePermissions object and is wrapped in a TaskService, which the
        // collection runs as one step.
        ICommandRequest request = RequestFactory.Create<ICommandRequest>();
        request.Inject(new CubePermissions(false, true, false));
        TaskService task = new TaskService((IAnswerOnComplete)request);
        yield return task;
    }

    /// <summary>
    /// Returned unexecuted: the serial collection executes it in its turn. A failed answer throws
    /// a ServiceException so the collection's failure callback can read its behaviour.
    /// </summary>
    private ITask LoadGameSetupTask()
    {
        // The success callback discards the setup data, and errors go to ThrowServiceException.
        IProfileRequestUint request = RequestFactory.Create<IProfileRequestUint>();
        ((IAnswerOnComplete<GameSetupData>)request).SetAnswer(new ServiceAnswer<GameSetupData>(data => { }, ThrowServiceException));
        return request;
    }

    private IEnumerator PreloadTask()
    {
        // The preload request is wrapped and run without any injected data.
        IPhotonOperation request = RequestFactory.Create<IPhotonOperation>();
        TaskService task = new TaskService((IAnswerOnComplete)request);
        yield return task;
    }

    private static void ThrowServiceException(ServiceBehaviour behaviour)
    {
        // The behaviour travels inside the exception, and OnTaskFailed reads it back through
        // InnerException.
        throw new ServiceException(behaviour);
    }
}
