/*
 * Wraps one Unity networking client. Connect configures the client from a network config and opens
 * a single connection. Disconnect shuts the client down and clears the reference, so Connect must
 * not be called on this instance after Disconnect.
 */
using RCNetwork.UNet;
using UnityEngine.Networking;

sealed class ClientConnection : INetworkConnection
{
    UnityEngine.Networking.NetworkClient m_Client;

    public ClientConnection(NetworkClient client)
    {
        m_Client = client;
    }

    public void Connect(string hostname, int serverPort, NetworkConfig networkConfig)
    {
        // A second Connect while the client is connected only logs a warning and keeps the
        // existing connection.
        if (m_Client.isConnected)
        {
            Utility.Console.LogWarning("WARNING Client is already connected ");
            return;
        }

        Utility.Console.Log("NetworkManager : Connect to server hostname: " + hostname + " , port : " + serverPort);

        ConnectionConfig connectionConfig = null;
        // The helper fills the config through its out parameter, and the config must be applied
        // before Connect uses it.
        ConnectionConfigHelper.SetupConnection(networkConfig, out connectionConfig);

        m_Client.Configure(connectionConfig, maxConnections: 1);

        m_Client.Connect(hostname, serverPort);
    }

    public void Disconnect()
    {
        Utility.Console.Log("Disconnect called client isActive :" + m_Client.isConnected);
        m_Client.Disconnect();
        m_Client.Shutdown();

        // After this client shuts down, any client that is still active is shut down too.
        if (NetworkClient.active)
        {
            Utility.Console.LogWarning("NetworkClient is active going to shut down");
            NetworkClient.ShutdownAll();
        }
        m_Client = null;
    }
}
