using System;
using System.Threading;
using Svelto.IoC;
using Svelto.Context;

/// <summary>
/// Forwards refresh and selection events from EventSource, and slot changes, to listeners added
/// through the lock-free methods below.
/// </summary>
internal class EventComponentBase : IInitialize, IWaitForFrameworkDestruction, IInventoryProvider
{
    private PlayerEventHub      _eventSource;
    /// <summary>
    /// Empty default delegates let the raise calls run without null checks.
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

    /// <summary>
    /// Retries the compare-exchange until no concurrent change happened between read and write, so
    /// no handler is lost.
    /// </summary>
    public void __n390fba798e5a1d2a5f48fbc4(Action<int> handler)
    {
        Action<int> previous;
        Action<int> current = _onRefreshed;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref _onRefreshed, previous + handler, previous);
        }
        while (current != previous);
    }

    public void __na2fb206b03509a51c4e45728(Action<int> handler)
    {
        Action<int> previous;
        Action<int> current = _onRefreshed;
        do
        {
            previous = current;
            current = Interlocked.CompareExchange(ref _onRefreshed, previous - handler, previous);
        }
        while (current != previous);
    }

    public void __n8a400fdfd3f07799aac3f4be(Action<int, string> handler)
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

    public void __ncb4284cf9769fd245f22bca9(Action<int, string> handler)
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

    public void __n6aca20381b50865dde317a7a(Action<int, int> handler)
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

    public void __n3635f363ec8654b05cdbbb8a(Action<int, int> handler)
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
        EventSource.AddRefreshed(OnRefreshed);
        EventSource.AddItemSelected(OnItemSelected);
    }

    private void OnRefreshed(LoadRequest request)
    {
        _onRefreshed(request.Id);
    }

    private void OnItemSelected(ChannelInfo channel)
    {
        _onItemSelected(channel.Index, channel.Title);
    }

    public void __n04e3d35a5e2156dfa821e8aa(int first, int second)
    {
        _onSlotChanged(first, second);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        EventSource.RemoveRefreshed(OnRefreshed);
        EventSource.RemoveItemSelected(OnItemSelected);
    }
}
