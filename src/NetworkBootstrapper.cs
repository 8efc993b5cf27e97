/// <summary>
/// Sets up the client-side network objects once the framework has initialised, and disconnects when
/// it is destroyed. ConnectToServer uses the first Unity NetworkClient; if that client is not
/// connected, it logs an error and runs ConnectionLostCommand instead. Otherwise it creates one
/// event dispatcher, shared by the connection handler and the command binding. It then builds the
/// router, session and motion sender and handler around that client, adds the player input
/// component, and dispatches OnConnectedToServer. All injected properties must be set before
/// OnFrameworkInitialized, since ConnectToServer reads each of them.
/// </summary>
internal sealed class NetworkBootstrapper : NetworkCommandBinder2, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    INetworkCommandDispatcher networkRoot;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    Svelto.Command.ICommandFactory commandFactory;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    AimTicker roomService;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    WeaponHitReceiver profileService;

    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    NetworkSessionInfo serverConfig;

    Svelto.ES.Legacy.IEntitySystemContext context;

    ClientConnection clientConnection;

    public NetworkBootstrapper(Svelto.ES.Legacy.IEntitySystemContext a) {
        this.context = a;
    }

    [Svelto.IoC.InjectAttribute]
    internal INetworkCommandDispatcher NetworkRoot {
        private get {
            return this.networkRoot;
        }

        set {
            this.networkRoot = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal Svelto.Command.ICommandFactory CommandFactory {
        private get {
            return this.commandFactory;
        }

        set {
            this.commandFactory = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal AimTicker RoomService {
        private get {
            return this.roomService;
        }

        set {
            this.roomService = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal WeaponHitReceiver ProfileService {
        private get {
            return this.profileService;
        }

        set {
            this.profileService = value;
        }
    }

    [Svelto.IoC.InjectAttribute]
    internal NetworkSessionInfo ServerConfig {
        private get {
            return this.serverConfig;
        }

        set {
            this.serverConfig = value;
        }
    }

    public void OnFrameworkInitialized() {
        this.ConnectToServer();
    }

    public void OnFrameworkDestroyed() {
        // The null check and the reset make a second call, or a call after a failed connect, do
        // nothing.
        if (this.clientConnection != null) {
            this.clientConnection.Disconnect();
            this.clientConnection = null;
        }
    }

    private void AddInputComponent() {
        this.context.AddComponent(new PlayerInputComponent());
    }

    private void ConnectToServer() {
        Svelto.Command.Dispatcher.EventDispatcher a = new Svelto.Command.Dispatcher.EventDispatcher();
        // Requires at least one NetworkClient to exist; index 0 of an empty list throws.
        UnityEngine.Networking.NetworkClient b = UnityEngine.Networking.NetworkClient.allClients[0];
        if (!b.isConnected) {
            Utility.Console.LogError(StringLookup.Lookup(1458798934));
            this.commandFactory.Build<ConnectionLostCommand>().Execute();
            return;
        }

        NetworkConnectionHandler c = new NetworkConnectionHandler(a);
        c.SetServerEndpoint(this.serverConfig.GetHost(), this.serverConfig.GetPort());
        // The router, session and motion handler are not stored here; their constructors are given
        // the client and the dispatchers they work with.
        new NetworkMessageRouter(b, c);
        this.clientConnection = new ClientConnection(b);
        // The cast yields null when the injected root is not a NetworkCommandDispatcher.
        new NetworkSession(b, (object)this.networkRoot as NetworkCommandDispatcher);
        this.roomService.SetWeaponSink(new RobotMotionSender(b));
        new RobotMotionHandler(b, this.profileService);
        this.AddInputComponent();
        // Runs before the dispatch below, so whatever Initialise registers on the dispatcher is in
        // place when OnConnectedToServer is sent.
        this.Initialise(this.commandFactory, a, this.networkRoot);
        a.Dispatch<RCNetwork.Events.NetworkEvent>(RCNetwork.Events.NetworkEvent.OnConnectedToServer);
    }
}
