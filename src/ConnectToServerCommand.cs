/*
 * Stores a host, port and network config through WithConnection, and on Execute passes them
 * unchanged to the injected connection service.
 */
using Svelto.Command;
using Svelto.IoC;

internal sealed class ConnectToServerCommand : ICommand
{
	private NetworkConfig networkConfig;

	private int port;

	private string host;

	[Inject]
	internal NetworkCommandBinder ConnectionService { private get; set; }

	public ICommand WithConnection(string host, int port, NetworkConfig networkConfig)
	{
		this.networkConfig = networkConfig;
		this.host = host;
		this.port = port;
		return this;
	}

	public void Execute()
	{
		this.ConnectionService.OnNetworkConnect(this.host, this.port, this.networkConfig);
	}
}
