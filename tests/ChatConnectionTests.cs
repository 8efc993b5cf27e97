/*
 * Checks the shared chat connection against an in-process server. The test makes a ChatServer
 * PhotonServer.Current and signs a user in. It then drives a connect, a drop from the server's
 * side and a refused reconnect through EngineHost frames, and counts the events each one raises.
 * ChatServer keeps the last connection it accepted so the test can drop it, and its refuse flag
 * makes later connects fail. The current server and the signed-in user are put back in finally, so
 * other tests in the EngineHost collection start clean.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using Xunit;

// The chat connection that the social screens share: they wait on its events to set their channels
// up again, and ask it to connect again once it is lost.
[Collection("EngineHost")]
public class ChatConnectionTests
{
    [Fact]
    public void TheChatTellsWhenItComesUpAndWhenItIsLostAndAFailedReconnectRunsItsCallback()
    {
        ChatServer server = new ChatServer();
        PhotonServer previous = PhotonServer.Current;
        PhotonServer.Current = server;
        Authentication.User.Initialize("ann", null, "token", false, null);
        try
        {
            IChatConnection chat = new ChatStore();
            Counter up = new Counter(), lost = new Counter(), failed = new Counter();
            // up counts the event that GetDisconnectedEvent returns, and lost counts the one from
            // GetConnectedEvent. The asserts expect up once the chat comes up and lost once the
            // server drops it.
            chat.SetDisconnectedEvent(chat.GetDisconnectedEvent() + new Action(up.Count));
            chat.SetConnectedEvent(chat.GetConnectedEvent() + new Action(lost.Count));

            // DisconnectChat is handed failed.Count; the asserts expect it to run only when the
            // reconnect is refused.
            chat.DisconnectChat(failed.Count);
            Frames();
            Assert.True(chat.IsChatConnected());
            Assert.Equal(1, up.count);

            // The server drops the connection it accepted last.
            server.connection.Disconnect();
            Frames();
            Assert.False(chat.IsChatConnected());
            Assert.Equal(1, lost.count);
            Assert.Equal(0, failed.count);

            // From here ChatServer refuses connections, so this reconnect fails and only failed is
            // counted.
            server.refuse = true;
            chat.DisconnectChat(failed.Count);
            Frames();
            Assert.Equal(1, failed.count);
            Assert.Equal(1, lost.count);
            Assert.Equal(1, up.count);
        }
        finally
        {
            Authentication.User.ClearAuthenticationStatus();
            PhotonServer.Current = previous;
        }
    }

    static void Frames()
    {
        // Five frames carry each connect or drop through before the asserts.
        for (int i = 0; i < 5; i++)
            EngineHost.RunFrame();
    }

    sealed class Counter
    {
        public int count;

        public void Count() { count++; }
    }

    sealed class ChatServer : PhotonServer
    {
        public PhotonServerConnection connection;
        public bool refuse;

        public override bool OnConnect(PhotonServerConnection connection)
        {
            this.connection = connection;
            return !refuse;
        }

        public override OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            // Only the chat's authentication gets an answer here: an empty response with the same
            // code. Every other request goes to PhotonServer.
            if (request.OperationCode == ChatService2.AuthenticateCode)
                return new OperationResponse { OperationCode = request.OperationCode };
            return base.OnOperationRequest(connection, request);
        }
    }
}
