/// <summary>
/// Lazily created singleton around one ChatStore. Register subscribes registrations to it, GetStore
/// and GetStoreAsJson both return that same store, and ResetAll resets it only if an instance
/// already exists, never creating one.
/// </summary>
internal sealed class SharedState
{
    static SharedState _instance;
    readonly ChatService2 _chatService;

    SharedState()
    {
        _chatService = new ChatStore();
    }

    static SharedState()
    {
    }

    public static SharedState GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SharedState();
        }
        return _instance;
    }

    public void Register(ServiceRegistration a)
    {
        _chatService.Subscribe(a);
    }

    public ChatStore GetStoreAsJson()
    {
        return _chatService as ChatStore;
    }

    public ChatServiceBase GetStore()
    {
        return _chatService;
    }

    internal static void ResetAll()
    {
        if (_instance != null)
        {
            _instance._chatService.Reset();
        }
    }
}
