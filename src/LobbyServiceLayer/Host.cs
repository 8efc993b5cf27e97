/*
 * Immutable pair of a host address and port, fixed in the constructor.
 */
namespace LobbyServiceLayer
{
	public class Host
	{
		public readonly string hostAddress;
		public readonly int hostPort;

		public Host(string hostAddress, int hostPort)
		{
			this.hostAddress = hostAddress;
			this.hostPort = hostPort;
		}
	}
}
