/// <summary>
/// Connects to an address and port with a NetworkConfig, and disconnects.
/// </summary>
internal interface INetworkConnection
{
    void Connect(string address, int port, NetworkConfig config);
    void Disconnect();
}
