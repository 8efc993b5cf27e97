using UnityEngine.Networking;

namespace RCNetwork.UNet
{
    /// <summary>
    /// Sets up the connection to the game server: one channel for each of the default network
    /// channels, added in their order so that each channel's number is its enum value, and the
    /// splitting of the game's messages into the connection's packets.
    /// </summary>
    internal static class ConnectionConfigHelper
    {
        public static void SetupConnection(NetworkConfig networkConfig, out ConnectionConfig connectionConfig)
        {
            connectionConfig = new ConnectionConfig();
            connectionConfig.AddChannel(QosType.Reliable);
            connectionConfig.AddChannel(QosType.Unreliable);
            connectionConfig.AddChannel(QosType.UnreliableSequenced);
            connectionConfig.AddChannel(QosType.ReliableSequenced);
            NetworkMessageSplitter.Configure(connectionConfig.PacketSize, ushort.MaxValue);
        }
    }
}
