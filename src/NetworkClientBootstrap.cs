/*
 * Manages a single client network connection across the framework lifecycle. After framework
 * initialization, it registers a ClearStateCommand for the TestConnection network event. Connect
 * builds a fresh NetworkClient with its handler, bridge, session and ClientConnection, maps the
 * connected, failed and disconnected events to commands, and then connects. Disconnect and
 * framework destruction close and clear the current connection if one exists; destruction also
 * logs an error first. The injected dispatcher and command factory must be set before any of these
 * run.
 */
using System.Diagnostics;
using RCNetwork.Events;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.Context;
using Svelto.IoC;
using UnityEngine.Networking;
using Utility;

internal sealed class NetworkClientBootstrap : IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private INetworkCommandDispatcher networkEventDispatcher;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private ICommandFactory commandFactory;

	private INetworkConnection connection;

	public NetworkClientBootstrap()
	{
	}

	[InjectAttribute]
	internal INetworkCommandDispatcher NetworkEventDispatcher
	{
		private get
		{
			return this.networkEventDispatcher;
		}
		set
		{
			this.networkEventDispatcher = value;
		}
	}

	[InjectAttribute]
	internal ICommandFactory CommandFactory
	{
		private get
		{
			return this.commandFactory;
		}
		set
		{
			this.commandFactory = value;
		}
	}

	public void OnFrameworkInitialized()
	{
		this.Initialize();
	}

	public void OnFrameworkDestroyed()
	{
		if (this.connection != null)
		{
			Console.LogError(StringLookup.Lookup(1458798745));
			this.CloseConnection();
		}
	}

	internal void Connect(string address, int port, NetworkConfig nConfig)
	{
		// CreateConnection overwrites the connection field; an earlier connection is not closed on
		// this path.
		this.CreateConnection(nConfig);
		this.connection.Connect(address, port, nConfig);
	}

	internal void Disconnect()
	{
		if (this.connection != null)
		{
			this.CloseConnection();
		}
	}

	private void CloseConnection()
	{
		this.connection.Disconnect();
		// Clearing the field is what makes Disconnect and OnFrameworkDestroyed treat the
		// connection as gone, so a second call does nothing.
		this.connection = null;
	}

	private void Initialize()
	{
		this.RegisterTestConnectionCommand();
	}

	private void CreateConnection(NetworkConfig config)
	{
		EventDispatcher eventDispatcher = new EventDispatcher();
		NetworkClient networkClient = new NetworkClient();
		NetworkConnectionHandler connectionHandler = new NetworkConnectionHandler(eventDispatcher);
		NetworkBridge aum = new NetworkBridge(networkClient, connectionHandler);
		// The NetworkSession is not stored. The as-cast passes null when the injected dispatcher
		// is not a NetworkCommandDispatcher.
		new NetworkSession(networkClient, this.NetworkEventDispatcher as NetworkCommandDispatcher);
		this.connection = new ClientConnection(networkClient);
		// The config's MaxDelay is applied to the bridge before the caller's Connect is made.
		aum.setMaximumFallbackTime(config.MaxDelay);
		eventDispatcher.Add<NetworkEvent>(NetworkEvent.OnConnectedToServer, this.CommandFactory.Build<DispatchedCommand2>());
		// Failing to connect and disconnecting each run their own separately built
		// ConnectionLostCommand.
		eventDispatcher.Add<NetworkEvent>(NetworkEvent.OnFailedToConnectToServer, this.CommandFactory.Build<ConnectionLostCommand>());
		eventDispatcher.Add<NetworkEvent>(NetworkEvent.OnDisconnectedFromServer, this.CommandFactory.Build<ConnectionLostCommand>());
	}

	private void RegisterTestConnectionCommand()
	{
		this.NetworkEventDispatcher.DispatchNetworkCommand<PlayerSpawnMessage>(NetworkEvent.TestConnection, this.CommandFactory.Build<ClearStateCommand>());
	}
}
