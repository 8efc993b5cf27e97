/*
 * Connects one subscriber to event listeners owned by the router and keeps a weak reference to
 * each listener it subscribed to. Each Subscribe overload asks the router for the listener
 * registered under TListener and casts it to the weak listener shape that matches the callback's
 * arity (none, one or two payload values). It then registers this hub with the callbacks and
 * records the listener. Notify walks the recorded references and fires those whose runtime type
 * matches. Dispose walks them once more, calls Subscribe(this) on each live one and forgets them
 * all, and the separate loaded and unloaded events are raised through the virtual Raise methods.
 */
using System;
using System.Collections.Generic;

internal abstract class EventHubBase<TEventCode> : EventDispatcher4, IDisposable where TEventCode : struct
{
    /// <summary>
    /// Source of the connection state that IsReady reports; derived hubs can reach it as well.
    /// </summary>
    protected ChatServiceBase dataProvider;

    private readonly PhotonEventRouter<TEventCode> eventRouter;
    /// <summary>
    /// Weak references, so recording a listener does not keep it alive; entries whose target is
    /// gone are passed over through IsValid in Notify and Dispose.
    /// </summary>
    private readonly HashSet<Svelto.DataStructures.WeakReference<PhotonEventListenerBase>> listeners = new HashSet<Svelto.DataStructures.WeakReference<PhotonEventListenerBase>>();

    private event Action loaded;
    private event Action unloaded;

    protected EventHubBase(PhotonEventRouter<TEventCode> eventRouter, ChatServiceBase dataProvider)
    {
        this.eventRouter = eventRouter;
        this.dataProvider = dataProvider;
    }

    public bool IsReady()
    {
        return this.dataProvider.IsConnected();
    }

    public void AddLoaded(Action listener)
    {
        this.loaded += listener;
    }

    public void RemoveLoaded(Action listener)
    {
        this.loaded -= listener;
    }

    public void AddUnloaded(Action listener)
    {
        this.unloaded += listener;
    }

    public void RemoveUnloaded(Action listener)
    {
        this.unloaded -= listener;
    }

    public void Subscribe<TListener>(Action onEvent, Action<Exception> onError = null) where TListener : IEventCodeProvider
    {
        // The router's listener for TListener must be a WeakEventBroadcaster for a payload-free
        // callback; any other type, or none at all, makes the cast yield null, and the method
        // throws with TListener's type appended to the message.
        WeakEventBroadcaster listener = (object)this.eventRouter.GetListener<TListener>() as WeakEventBroadcaster;
        if (listener == null)
        {
            throw new Exception(StringLookup.Lookup(1458730181) + typeof(TListener));
        }
        listener.AddWeakListener(this, onEvent, onError);
        // Recording also requires the listener to derive from PhotonEventListenerBase; if it does
        // not, this cast throws InvalidCastException.
        this.listeners.Add(new Svelto.DataStructures.WeakReference<PhotonEventListenerBase>((PhotonEventListenerBase)(object)listener));
    }

    public void Subscribe<TListener, TData>(Action<TData> onEvent, Action<Exception> onError = null) where TListener : IDataReceiver<TData>
    {
        // Same flow as the payload-free overload, but the listener must be a WeakEventDispatcher
        // of the same TData the callback takes.
        WeakEventDispatcher<TData> listener = (object)this.eventRouter.GetListener<TListener>() as WeakEventDispatcher<TData>;
        if (listener == null)
        {
            throw new Exception(StringLookup.Lookup(1458730181) + typeof(TListener));
        }
        listener.Subscribe(this, onEvent, onError);
        this.listeners.Add(new Svelto.DataStructures.WeakReference<PhotonEventListenerBase>((PhotonEventListenerBase)(object)listener));
    }

    public void Subscribe<TListener, TData1, TData2>(Action<TData1, TData2> onEvent, Action<Exception> onError = null) where TListener : IClanEventHandlerTyped<TData1, TData2>
    {
        WeakActionSignal<TData1, TData2> listener = (object)this.eventRouter.GetListener<TListener>() as WeakActionSignal<TData1, TData2>;
        if (listener == null)
        {
            throw new Exception(StringLookup.Lookup(1458730181) + typeof(TListener));
        }
        listener.Subscribe(this, onEvent, onError);
        this.listeners.Add(new Svelto.DataStructures.WeakReference<PhotonEventListenerBase>((PhotonEventListenerBase)(object)listener));
    }

    public void Dispose()
    {
        // Only references whose target is still alive get the Subscribe(this) call; dead ones
        // simply go away with the Clear below.
        foreach (Svelto.DataStructures.WeakReference<PhotonEventListenerBase> reference in this.listeners)
        {
            if (reference.IsValid)
            {
                reference.Target.Subscribe(this);
            }
        }
        this.listeners.Clear();
        // Nulling both events drops every handler added through AddLoaded and AddUnloaded, so a
        // disposed hub raises nothing.
        this.unloaded = null;
        this.loaded = null;
    }

    public void Notify<TEventListener>() where TEventListener : WeakEventBroadcaster
    {
        foreach (Svelto.DataStructures.WeakReference<PhotonEventListenerBase> reference in this.listeners)
        {
            if (reference != null && reference.IsValid)
            {
                // The as-cast filters by runtime type: only recorded listeners that are
                // TEventListener or derive from it fire, and with no match nothing happens.
                TEventListener listener = (object)reference.Target as TEventListener;
                if (listener != null)
                {
                    listener.InvokeAll();
                }
            }
        }
    }

    public void Notify<TEventListener, TData>(TData data) where TEventListener : WeakEventDispatcher<TData>
    {
        foreach (Svelto.DataStructures.WeakReference<PhotonEventListenerBase> reference in this.listeners)
        {
            if (reference != null && reference.IsValid)
            {
                TEventListener listener = (object)reference.Target as TEventListener;
                if (listener != null)
                {
                    listener.Dispatch(data);
                }
            }
        }
    }

    public void Notify<TEventListener, TData1, TData2>(TData1 data1, TData2 data2) where TEventListener : WeakActionSignal<TData1, TData2>
    {
        foreach (Svelto.DataStructures.WeakReference<PhotonEventListenerBase> reference in this.listeners)
        {
            if (reference != null && reference.IsValid)
            {
                TEventListener listener = (object)reference.Target as TEventListener;
                if (listener != null)
                {
                    listener.Dispatch(data1, data2);
                }
            }
        }
    }

    public virtual void RaiseLoaded()
    {
        // The null check covers a hub where no handler was ever added or where Dispose has cleared
        // the event.
        if (this.loaded != null)
        {
            this.loaded();
        }
    }

    public virtual void RaiseUnloaded()
    {
        if (this.unloaded != null)
        {
            this.unloaded();
        }
    }
}
