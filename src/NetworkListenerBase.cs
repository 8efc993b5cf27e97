/// <summary>
/// Hears the state of the connection to the game server.
/// </summary>
internal interface NetworkListenerBase
{
	void OnConnecting();

	void OnConnected();

	void OnConnectFailed(string error);

	void OnDisconnected();
}
