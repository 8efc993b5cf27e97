/*
 * Declares a chat link: connect and disconnect WeakEvents that can be replaced through setters, a
 * connect call that reports its outcome through callbacks, login, listener registration and status
 * queries.
 */
using System;
using Svelto.WeakEvents;

interface IChatConnection
{
    WeakEvent GetConnectedEvent();
    void SetConnectedEvent(WeakEvent connectedEvent);
    WeakEvent GetDisconnectedEvent();
    void SetDisconnectedEvent(WeakEvent disconnectedEvent);
    /// <summary>
    /// onSuccess is typed on ViewBinding like binding, onFailure takes a ChatReasonCode, and
    /// onError takes an Exception.
    /// </summary>
    void ConnectChat(string channelName, ChannelType channelType, ViewBinding binding, WeakAction<ViewBinding> onSuccess, WeakAction<ChatReasonCode> onFailure, Action<Exception> onError);
    void SendChatLogin(string userName, string password, string token, Action<Exception> onError);
    void AddChatMessageHandler(IChatListener listener);
    void RemoveChatMessageHandler(IChatListener listener);
    bool IsChatConnected();
    bool IsChatLoggedIn();
    /// <summary>
    /// Completion is signalled through onDisconnected, not a return value.
    /// </summary>
    void DisconnectChat(Action onDisconnected);
}
