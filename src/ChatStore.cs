using System;
using System.Collections.Generic;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;
using Svelto.WeakEvents;

/// <summary>
/// The connection to the chat server, over TCP, with the same queue, timeout and send settings as
/// the other services. Its chat side: messages sent to a channel, the listeners of the messages
/// that arrive (src/ChatStore.Messages.cs hands them on), and the events of the connection coming
/// up and going down.
/// </summary>
internal sealed partial class ChatStore : ChatService2, IChatConnection
{
	private readonly List<IChatListener> messageHandlers = new List<IChatListener>();
	// The callers hook their handlers of a lost connection to the event named connected, and
	// those of a connection that comes up to the event named disconnected.
	private WeakEvent lostEvent;
	private WeakEvent upEvent;
	private Action connectFailed;
	private bool up;

	public ChatStore() : base(ConnectionProtocol.Tcp)
	{
	}

	protected override string GetMasterServerAddress()
	{
		return "Chat";
	}

	protected override string GetApplicationName()
	{
		return "Chat";
	}

	protected override string GetLobbyName()
	{
		return "Chat";
	}

	protected override string GetApplicationVersion()
	{
		return StringLookup.Lookup(1458747653);
	}

	protected override int GetMaxQueueLength()
	{
		return 100;
	}

	protected override int GetTimeoutMilliseconds()
	{
		return 3000;
	}

	protected override int GetChannelCount()
	{
		return 1;
	}

	protected override float GetSendInterval()
	{
		return 0f;
	}

	protected override byte GetCompressionLevel()
	{
		return 0;
	}

	protected override byte GetPriority()
	{
		return 50;
	}

	protected override int GetDisconnectTimeoutMilliseconds()
	{
		return 10000;
	}

	public WeakEvent GetConnectedEvent() { return lostEvent; }

	public void SetConnectedEvent(WeakEvent connectedEvent) { lostEvent = connectedEvent; }

	public WeakEvent GetDisconnectedEvent() { return upEvent; }

	public void SetDisconnectedEvent(WeakEvent disconnectedEvent) { upEvent = disconnectedEvent; }

	/// <summary>
	/// Sends the text of the binding to the channel; the server's reason code of a refusal goes to
	/// onFailure, a lost or timed-out connection to onError.
	/// </summary>
	public void ConnectChat(string channelName, ChannelType channelType, ViewBinding binding, WeakAction<ViewBinding> onSuccess, WeakAction<ChatReasonCode> onFailure, Action<Exception> onError)
	{
		Subscribe(new ServiceRegistration(() => new OperationRequest
		{
			OperationCode = (byte)ChatOperationCode.ChatMessage,
			Parameters = new Dictionary<byte, object>
			{
				{ (byte)ChatParameterCode.ChannelName, channelName },
				{ (byte)ChatParameterCode.ChannelType, channelType },
				{ (byte)ChatParameterCode.Text, binding.GetDisplayName() }
			}
		}, response =>
		{
			if (response.ReturnCode == 0)
				onSuccess.Invoke(binding);
			else
				onFailure.Invoke((ChatReasonCode)response.ReturnCode);
		}, (timedOut, exception) => onError(exception)));
	}

	/// <summary>
	/// The connection authenticates as the signed-in user when it comes up; this connects it.
	/// </summary>
	public void SendChatLogin(string userName, string password, string token, Action<Exception> onError)
	{
		DisconnectChat(() => onError(new Exception(GetLobbyName())));
	}

	public void AddChatMessageHandler(IChatListener listener) { messageHandlers.Add(listener); }

	public void RemoveChatMessageHandler(IChatListener listener) { messageHandlers.Remove(listener); }

	public bool IsChatConnected() { return IsConnected(); }

	public bool IsChatLoggedIn() { return IsConnected(); }

	/// <summary>
	/// Its callers call it once the connection is lost or while it is down: it connects again, and
	/// onFailed, which may be null, runs if that fails.
	/// </summary>
	public void DisconnectChat(Action onFailed)
	{
		if (PeerState != PeerStateValue.Disconnected)
			return;
		connectFailed = onFailed;
		Connect(GetMasterServerAddress(), GetApplicationName());
		StartPump();
	}

	public override void OnOperationResponse(OperationResponse response)
	{
		base.OnOperationResponse(response);
		if (!up && IsConnected())
		{
			up = true;
			connectFailed = null;
			if (upEvent != null)
				upEvent.Invoke();
		}
	}

	protected override void HandleDisconnect()
	{
		base.HandleDisconnect();
		bool wasUp = up;
		up = false;
		Action failed = connectFailed;
		connectFailed = null;
		if (wasUp && lostEvent != null)
			lostEvent.Invoke();
		else if (!wasUp && failed != null)
			failed();
	}
}
