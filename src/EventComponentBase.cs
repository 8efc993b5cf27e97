/*
 * Relays PlayerEventHub refresh and item-selected events, plus stat changes pushed through
 * HandleStatChanged, to three multicast delegates. It subscribes to the hub after injection and
 * unsubscribes on framework destruction. Listener add and remove each use a compare-exchange retry
 * loop, so concurrent changes are not lost.
 */
using System;
using System.Threading;
using Svelto.IoC;
using Svelto.Context;

internal class EventComponentBase : IInitialize, IWaitForFrameworkDestruction, IInventoryProvider
{
    private PlayerEventHub      _eventSource;
    /// <summary>
    /// Each delegate starts as an empty delegate, so raising it with no listeners is safe. Removing
    /// every added handler leaves that empty delegate in place.
    /// </summary>
    private Action<int>         _onRefreshed    = delegate { };
    private Action<int, string> _onItemSelected = delegate { };
    private Action<int, int>    _onSlotChanged  = delegate { };

    [Inject]
    public PlayerEventHub EventSource
    {
        private get { return _eventSource; }
        set { _eventSource = value; }
    }

    public void AddLevelListener(Action<int> handler)
    {
        Action<int> previous;
        Action<int> current = _onRefreshed;
        do
        {
            previous = current;
            // Delegates are immutable, so + builds a new list. CompareExchange publishes it only
            // if no other thread replaced the field first; otherwise the loop retries.
            current = Interlocked.CompareExchange(ref _onRefreshed, previous + handler, previous);
        }
        while (current != previous);
    }

    public void RemoveLevelListener(Action<int> handler)
    {
        Action<int> previous;
        Action<int> current = _onRefreshed;
        do
        {
            previous = current;
            // Removing a handler that was never added leaves the list unchanged. If the same
            // handler was added twice, only its last occurrence is removed.
            current = Interlocked.CompareExchange(ref _onRefreshed, previous - handler, previous);
        }
        while (current != previous);
    }

    public void AddMessageListener(Action<int, string> handler)
    {
        Action<int, string> previous;
        Action<int, string> current = _onItemSelected;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref _onItemSelected, previous + handler, previous);
        }
        while (current != previous);
    }

    public void RemoveMessageListener(Action<int, string> handler)
    {
        Action<int, string> previous;
        Action<int, string> current = _onItemSelected;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref _onItemSelected, previous - handler, previous);
        }
        while (current != previous);
    }

    public void AddStatListener(Action<int, int> handler)
    {
        Action<int, int> previous;
        Action<int, int> current = _onSlotChanged;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref _onSlotChanged, previous + handler, previous);
        }
        while (current != previous);
    }

    public void RemoveStatListener(Action<int, int> handler)
    {
        Action<int, int> previous;
        Action<int, int> current = _onSlotChanged;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref _onSlotChanged, previous - handler, previous);
        }
        while (current != previous);
    }

    void IInitialize.OnDependenciesInjected()
    {
        // Registered here rather than in a constructor because EventSource is only set by
        // injection.
        EventSource.AddRefreshed(OnRefreshed);
        EventSource.AddItemSelected(OnItemSelected);
    }

    private void OnRefreshed(LoadRequest request)
    {
        // Only the request's Id is forwarded to listeners.
        _onRefreshed(request.Id);
    }

    private void OnItemSelected(ChannelInfo channel)
    {
        // Listeners get the channel's Index and Title.
        _onItemSelected(channel.Index, channel.Title);
    }

    /// <summary>
    /// Stat changes come from direct calls to this method, not from the hub.
    /// </summary>
    public void HandleStatChanged(int first, int second)
    {
        _onSlotChanged(first, second);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Removes the same method groups. Delegate equality compares target and method, so the
        // earlier subscriptions are matched.
        EventSource.RemoveRefreshed(OnRefreshed);
        EventSource.RemoveItemSelected(OnItemSelected);
    }
}
