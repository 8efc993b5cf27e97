/// <summary>
/// Lazily created holder of one chat service, built as an AntiCheatPeer and exposed through
/// GetProvider. ClearAll, Register and ReleaseInstance forward to that service.
/// </summary>
internal sealed class ServiceSingleton {
    private static ServiceSingleton instance;
    private readonly ChatService2 service;

    private ServiceSingleton() {
        service = new AntiCheatPeer();
    }

    static ServiceSingleton() {
    }

    public static ServiceSingleton Instance() {
        if (instance == null) {
            instance = new ServiceSingleton();
        }
        return instance;
    }

    public void ClearAll() {
        service.hpv();
    }

    public void Register(ServiceRegistration registration) {
        service.Subscribe(registration);
    }

    public ChatServiceBase GetProvider() {
        return service;
    }

    /// <summary>
    /// Reset is called on the service, but instance stays set, so later calls to Instance return
    /// the same object.
    /// </summary>
    internal static void ReleaseInstance() {
        if (instance != null) {
            instance.service.Reset();
        }
    }
}
