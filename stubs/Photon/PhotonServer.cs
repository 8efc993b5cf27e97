// Stand-in for the game's servers at the other end of PhotonPeer: the one seam where their answers go.
using System;

namespace ExitGames.Client.Photon
{
    // The servers can't be had: PhotonServer.Current answers every peer of this process. This base
    // accepts each connection and answers each operation that no stand-in handles with an error;
    // the servers' stand-in replaces Current with a subclass that answers from what it holds.
    public class PhotonServer
    {
        public const short NotAnswered = -1;

        public static PhotonServer Current = new PhotonServer();

        public virtual bool OnConnect(PhotonServerConnection connection)
        {
            return true;
        }

        // The answer goes back to the peer that sent the request; null sends none.
        public virtual OperationResponse OnOperationRequest(PhotonServerConnection connection, OperationRequest request)
        {
            return new OperationResponse
            {
                OperationCode = request.OperationCode,
                ReturnCode = NotAnswered,
                DebugMessage = "No server answers operation " + request.OperationCode + " of " + connection.ApplicationName
            };
        }

        public virtual void OnDisconnect(PhotonServerConnection connection)
        {
        }

        // An array of the custom type that a peer registered under code, its items read from their
        // wire forms: a server shares the bytes of the client's types, not the types.
        public static Array CustomArray(byte code, params byte[][] items)
        {
            return Protocol.CustomArray(code, items);
        }
    }

    // The server's side of one connected PhotonPeer.
    public sealed class PhotonServerConnection
    {
        readonly PhotonPeer peer;

        internal PhotonServerConnection(PhotonPeer peer, string serverAddress, string applicationName)
        {
            this.peer = peer;
            ServerAddress = serverAddress;
            ApplicationName = applicationName;
        }

        public string ServerAddress { get; private set; }

        public string ApplicationName { get; private set; }

        // What the server keeps for this connection (the signed-in user, the room...).
        public object State { get; set; }

        public void SendEvent(EventData eventData)
        {
            peer.ReceiveEvent(eventData);
        }

        public void Disconnect()
        {
            peer.DisconnectedByServer(this);
        }
    }
}
