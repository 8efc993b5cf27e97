using UnityEngine.Networking;

/// <summary>
/// Tells a listener what the network client's connection does: connecting, connected, failed, or
/// disconnected. A disconnection before the server accepted the connection is a failed one.
/// </summary>
internal sealed class NetworkBridge
{
	private readonly NetworkClient client;

	private readonly NetworkListenerBase listener;

	private bool connected;

	public NetworkBridge(NetworkClient client, NetworkListenerBase listener)
	{
		this.client = client;
		this.listener = listener;
		client.RegisterHandler(MsgType.Connect, OnConnect);
		client.RegisterHandler(MsgType.Disconnect, OnDisconnect);
		client.RegisterHandler(MsgType.Error, OnError);
		listener.OnConnecting();
	}

	/// <summary>
	/// The longest time, in seconds, to wait for the server, from the server's network settings.
	/// </summary>
	private float maximumFallbackTime;

	public void setMaximumFallbackTime(float seconds)
	{
		maximumFallbackTime = seconds;
	}

	private void OnConnect(UnityEngine.Networking.NetworkMessage message)
	{
		connected = true;
		listener.OnConnected();
	}

	private void OnDisconnect(UnityEngine.Networking.NetworkMessage message)
	{
		if (connected)
		{
			connected = false;
			listener.OnDisconnected();
		}
		else
		{
			listener.OnConnectFailed(NetworkError.Timeout.ToString());
		}
	}

	private void OnError(UnityEngine.Networking.NetworkMessage message)
	{
		listener.OnConnectFailed(((NetworkError)message.ReadMessage<UnityEngine.Networking.NetworkSystem.ErrorMessage>().errorCode).ToString());
	}
}
