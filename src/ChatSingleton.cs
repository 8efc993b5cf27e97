/// <summary>
/// Process-wide holder of one chat service, created lazily by GetInstance. The private constructor
/// builds a ChatServiceImpl, and Subscribe rebuilds it if the field is null before forwarding the
/// registration. ForwardCommand needs the service to be a ChatServiceImpl, and ResetAll resets the
/// service only when an instance already exists, without creating one.
/// </summary>
internal sealed class ChatSingleton
{
    private static ChatSingleton instance;
    private ChatService2 chatService;

    private ChatSingleton()
    {
        this.chatService = new ChatServiceImpl();
    }

    static ChatSingleton()
    {
    }

    public static ChatSingleton GetInstance()
    {
        if (instance == null)
        {
            instance = new ChatSingleton();
        }
        return instance;
    }

    public void Subscribe(ServiceRegistration registration)
    {
        if (this.chatService == null)
        {
            this.chatService = new ChatServiceImpl();
        }
        this.chatService.Subscribe(registration);
    }

    public ChatServiceBase GetChatService()
    {
        return this.chatService;
    }

    public void ForwardCommand(RosterList roster)
    {
        (this.chatService as ChatServiceImpl).ForwardCommand(roster);
    }

    public void Flush()
    {
        this.chatService.Flush();
    }

    internal static void ResetAll()
    {
        if (instance != null)
        {
            instance.chatService.Reset();
        }
    }
}
