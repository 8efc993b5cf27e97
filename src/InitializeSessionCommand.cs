/*
 * Runs a two-step connection sequence as a coroutine on the task runner. First a connect request
 * yields a LoginResult, then a custom game session request runs, each with its cache cleared
 * before being wrapped in a TaskService. The loading indicator is shown only around the connect
 * step. Both the success and failure paths return the presenter to the play screen, and a
 * JoinSessionEvent with a null payload is dispatched at the end.
 */
using System;
using System.Collections;
using Fabric;
using Svelto.Command;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class InitializeSessionCommand : ICommand
{
    [Inject] internal IServiceRequestFactory RequestFactory { private get; set; }
    [Inject] internal CustomGameScreenPresenter LoadingView { get; private set; }
    [Inject] internal LoadingScreenController LoadingIndicator { get; private set; }
    [Inject] internal EventDispatcher3 EventDispatcher { get; private set; }

    public void Execute()
    {
        // Execute returns at once, and the sequence carries on later as the runner advances the
        // enumerator.
        TaskRunner.Instance.Run(new Func<IEnumerator>(CreateSessionEnumerator));
    }

    public IEnumerator CreateSessionEnumerator()
    {
        ConnectRequest connectRequest = RequestFactory.Create<ConnectRequest>();
        connectRequest.ClearCache();
        TaskService<LoginResult> loginTask = new TaskService<LoginResult>(connectRequest);
        LoadingIndicator.Show(StringLookup.Lookup(1458718303), false);

        yield return loginTask;

        LoadingIndicator.Hide(StringLookup.Lookup(1458718303));
        // A non-Success login result still goes on to the session request, and only a failed task
        // skips it and reports its behaviour.
        if (loginTask.succeeded)
        {
            if (loginTask.result == LoginResult.Success)
            {
                Utility.Console.Log(StringLookup.Lookup(1458718277));
            }
            else
            {
                Utility.Console.Log(StringLookup.Lookup(1458719214));
                EventManager.Instance.PostEvent(AudioFabricEvent.StringEvents[140], EventAction.PlaySound, null, null);
            }

            CustomGameSessionRequest sessionRequest = RequestFactory.Create<CustomGameSessionRequest>();
            sessionRequest.ClearCache();
            TaskService<GameSessionSnapshot> sessionTask = new TaskService<GameSessionSnapshot>(sessionRequest);

            yield return sessionTask;

            if (!sessionTask.succeeded)
            {
                ErrorReporter.pdf(sessionTask.behaviour);
            }
            LoadingView.ReturnToPlayScreen();
        }
        else
        {
            ErrorReporter.pdf(loginTask.behaviour);
            Utility.Console.Log(StringLookup.Lookup(1458719170));
            LoadingView.ReturnToPlayScreen();
        }

        // This is reached on both paths, so listeners get the event after a failure too.
        JoinSessionEvent readyEvent = new JoinSessionEvent(null);
        EventDispatcher.Dispatch(ref readyEvent);
    }
}
