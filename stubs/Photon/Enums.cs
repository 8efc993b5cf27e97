// Stand-in for ExitGames.Client.Photon's enums: the transport, the peer's state, its status reports and debug levels.
namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol : byte
    {
        Udp,
        Tcp
    }

    public enum PeerStateValue : byte
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }

    public enum StatusCode
    {
        Connect,
        Disconnect,
        DisconnectByServer,
        ExceptionOnConnect
    }

    public enum DebugLevel : byte
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL
    }
}
