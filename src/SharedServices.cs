/// <summary>
/// Lazily created singleton holding one chat service, built as EacAuthPeer, which handlers join
/// through AddHandler.
/// </summary>
internal sealed class SharedServices {
    private ChatService2 chatService;
    private static SharedServices instance;
    private SharedServices() {
        chatService = new EacAuthPeer();
    }
    public static SharedServices GetInstance() {
        if (instance == null) {
            instance = new SharedServices();
        }
        return instance;
    }
    public void AddHandler(ServiceRegistration registration) {
        chatService.Subscribe(registration);
    }
    public ChatServiceBase GetService() {
        return chatService;
    }
    /// <summary>
    /// Resets the existing service but keeps the singleton, and does nothing if none was ever
    /// created.
    /// </summary>
    internal static void ResetInstance() {
        if (instance != null) {
            instance.chatService.Reset();
        }
    }
}
