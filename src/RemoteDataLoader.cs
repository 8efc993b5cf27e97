/*
 * Loads a string from the server each time `FrameworkEvents` invokes `RequestData`, and posts the
 * reply to `DataStore`. `RequestData` is passed to `FrameworkEvents.jic` once the framework is
 * initialized, and to `jid` when it is destroyed.
 */
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class RemoteDataLoader : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private IServiceRequestFactory requestFactory;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private SoundEventQueue dataStore;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private ConfigProvider frameworkEvents;

    public RemoteDataLoader()
    {
    }

    [Inject]
    public IServiceRequestFactory RequestFactory { private get { return this.requestFactory; } set { this.requestFactory = value; } }
    [Inject]
    public SoundEventQueue DataStore { private get { return this.dataStore; } set { this.dataStore = value; } }
    [Inject]
    public ConfigProvider FrameworkEvents { private get { return this.frameworkEvents; } set { this.frameworkEvents = value; } }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        this.FrameworkEvents.jic(this.RequestData);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.FrameworkEvents.jid(this.RequestData);
    }

    private void RequestData()
    {
        // Each call creates a fresh `ILoadMapStartRequest`. The answer is attached before
        // `Execute`, so the reply reaches `OnDataReceived`.
        this.RequestFactory.Create<ILoadMapStartRequest>().SetAnswer(new ServiceAnswer<string>(this.OnDataReceived)).Execute();
    }

    private void OnDataReceived(string data)
    {
        // The received string is posted to the queue unchanged.
        this.DataStore.Post(data);
    }
}
