/*
 * Fetches a server timestamp through a service request and shows a loading overlay while each
 * request runs. RequestTimestamp serves a single callback. RefreshTimestamp, which also runs once
 * at framework initialization, notifies every listener in timeListeners and then an optional
 * callback. AddTimestampListener registers a listener and requests a timestamp for it alone. A
 * failed request hides the overlay and opens an error dialog whose retry option shows the overlay
 * again before retrying.
 */
using System;
using System.Diagnostics;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ServerTimeService : ITimestampListener, IWaitForFrameworkInitialization
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IServiceRequestFactory serviceRequestFactory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private IGameObjectFactory gameObjectFactory;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LoadingScreenController loadingOverlay;

    /// <summary>
    /// Multicast delegate of listeners that is null when none are registered, which
    /// RefreshTimestamp checks before invoking it.
    /// </summary>
    internal Action<long> timeListeners;

    public ServerTimeService()
    {
    }

    [Inject]
    public IServiceRequestFactory ServiceRequestFactory
    {
        private get
        {
            return serviceRequestFactory;
        }
        set
        {
            serviceRequestFactory = value;
        }
    }

    [Inject]
    public IGameObjectFactory GameObjectFactory
    {
        private get
        {
            return gameObjectFactory;
        }
        set
        {
            gameObjectFactory = value;
        }
    }

    [Inject]
    public LoadingScreenController LoadingOverlay
    {
        private get
        {
            return loadingOverlay;
        }
        set
        {
            loadingOverlay = value;
        }
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        this.RefreshTimestamp(null);
    }

    public void AddTimestampListener(Action<long> listener)
    {
        this.timeListeners += listener;
        // The new listener gets its own immediate request; listeners already registered are not
        // called for it.
        this.RequestTimestamp(listener);
    }

    public void RemoveTimestampListener(Action<long> listener)
    {
        this.timeListeners -= listener;
    }

    public void RequestTimestamp(Action<long> callback)
    {
        // Show and Hide use the same looked-up key, so the hide in the success path or in
        // OnRequestFailed closes the overlay opened here.
        this.LoadingOverlay.Show(StringLookup.Lookup(1458723651), false);
        // The factory flag is false here and true in RefreshTimestamp; each answer pairs a success
        // delegate with OnRequestFailed.
        IServiceRequest serviceRequest = this.ServiceRequestFactory.Create<FallbackImageDefinitionsRequest, bool>(false).SetAnswer(new ServiceAnswer<long>(delegate (long time)
        {
            this.LoadingOverlay.Hide(StringLookup.Lookup(1458723651));
            // The callback is invoked without a null check, so RequestTimestamp needs a non-null
            // callback.
            callback(time);
        }, new Action<ServiceBehaviour>(this.OnRequestFailed)));
        serviceRequest.Execute();
    }

    public void RefreshTimestamp(Action<long> callback = null)
    {
        this.LoadingOverlay.Show(StringLookup.Lookup(1458723651), false);
        IServiceRequest serviceRequest = this.ServiceRequestFactory.Create<FallbackImageDefinitionsRequest, bool>(true).SetAnswer(new ServiceAnswer<long>(delegate (long time)
        {
            this.LoadingOverlay.Hide(StringLookup.Lookup(1458723651));
            // Registered listeners run before the optional callback.
            if (this.timeListeners != null)
            {
                this.timeListeners(time);
            }
            if (callback != null)
            {
                callback(time);
            }
        }, new Action<ServiceBehaviour>(this.OnRequestFailed)));
        serviceRequest.Execute();
    }

    private void OnRequestFailed(ServiceBehaviour behaviour)
    {
        this.LoadingOverlay.Hide(StringLookup.Lookup(1458723651));
        // The retry action reopens the overlay before calling the behaviour's main action,
        // matching the Hide at the start of this method; the alternative action is passed through
        // unchanged.
        ErrorReporter.pdg(new DialogOptions(behaviour.errorTitle, behaviour.errorBody, StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458751941)), behaviour.alternativeText, delegate ()
        {
            this.LoadingOverlay.Show(StringLookup.Lookup(1458723651), false);
            behaviour.MainBehaviour();
        }, behaviour.Alternative), null, true);
    }
}
