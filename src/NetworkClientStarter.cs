/*
 * Binds game server events once dependencies are injected. On connect it builds a fresh client
 * stack: a new event dispatcher, a connection handler, a bridge, a client connection and a
 * session. It then registers commands on that dispatcher and finally connects. Disconnect goes
 * through the stored client connection.
 */
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using UnityEngine.Networking;

internal sealed class NetworkClientStarter: NetworkCommandBinder, IInitialize
{
	#region Constructor and IInitialize

	public NetworkClientStarter ()
	{
	}

	[Inject]
	internal INetworkCommandDispatcher ServerContext{ private get; set; }
	[Inject]
	internal ICommandFactory CommandFactory { private get; set; }
	
	public void OnDependenciesInjected ()
	{
		// Needs both injected properties, so it can only run after injection.
		RegisterGameServerEvents (ServerContext, CommandFactory);
	}

	#endregion
	#region NetworkCommandBinder
	
	public override void OnNetworkConnect(string ip, int port, NetworkConfig networkConfig)
	{
		buildNetworkLayer(ip, port, networkConfig);
	}

	/// <summary>
	/// The field used here is assigned only in buildNetworkLayer, so this requires a prior
	/// OnNetworkConnect.
	/// </summary>
	public override void OnNetworkDisconnect()
	{
		disposableNetworkController.Disconnect();
	}
	
	#endregion

	void buildNetworkLayer(string ip, int port, NetworkConfig networkConfig)
	{
		var dispatcher = new EventDispatcher ();
		
		// Shuts down any already active clients, so only the newly built client stays running.
		if(NetworkClient.active)
		{
			Utility.Console.LogWarning(StringLookup.Lookup(1458720457));
			NetworkClient.ShutdownAll();
		}
		
		var networkClient = new NetworkClient ();
		
		var networkController = new NetworkConnectionHandler (dispatcher);
		networkController.SetServerEndpoint (ip, port);
		var networkBridge = new NetworkBridge (networkClient, networkController);
		networkBridge.setMaximumFallbackTime (networkConfig.MaxDelay);

		disposableNetworkController = new ClientConnection(networkClient);
		// The cast yields null if the injected dispatcher is not a NetworkCommandDispatcher.
		new NetworkSession(networkClient, ServerContext as NetworkCommandDispatcher);
		
		// Commands are bound to this connection's new dispatcher before Connect is called.
		RegisterCommands (CommandFactory, dispatcher);
		
		disposableNetworkController.Connect(ip, port, networkConfig);
	}

	#region private members

	private ClientConnection disposableNetworkController;
	
	#endregion
}
