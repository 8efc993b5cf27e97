using System.Collections.Generic;
using ChatServiceLayer.Photon;
using ExitGames.Client.Photon;

/// <summary>
/// The chat connection's messages that arrive: each goes to the listeners of the connection.
/// </summary>
internal sealed partial class ChatStore
{
	/// <summary>
	/// A message of a channel or a private one goes to every listener; other events go to the
	/// routers.
	/// </summary>
	public override void OnEvent(EventData eventData)
	{
		ResourceEntry message;
		Dictionary<byte, object> p = eventData.Parameters;
		if (eventData.Code == (byte)ChatEventCode.ChatMessage)
			message = new PersistentRecord((string)p[(byte)ChatParameterCode.Sender], IsSet(p, ChatParameterCode.IsDeveloper), IsSet(p, ChatParameterCode.IsMod), IsSet(p, ChatParameterCode.IsAdmin), (string)p[(byte)ChatParameterCode.Text], false, (string)p[(byte)ChatParameterCode.ChannelName], (ChannelType)p[(byte)ChatParameterCode.ChannelType]);
		else if (eventData.Code == (byte)ChatEventCode.PrivateChatMessage)
			message = new DirectMessage((string)p[(byte)ChatParameterCode.Sender], IsSet(p, ChatParameterCode.IsDeveloper), IsSet(p, ChatParameterCode.IsMod), IsSet(p, ChatParameterCode.IsAdmin), (string)p[(byte)ChatParameterCode.Text], false, (string)p[(byte)ChatParameterCode.Sender], ChannelType.Private);
		else
		{
			base.OnEvent(eventData);
			return;
		}
		foreach (IChatListener listener in messageHandlers.ToArray())
			listener.OnMessageReceived(message, this);
	}

	private static bool IsSet(Dictionary<byte, object> parameters, ChatParameterCode key)
	{
		object value;
		return parameters.TryGetValue((byte)key, out value) && (bool)value;
	}
}
