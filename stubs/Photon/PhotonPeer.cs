// Stand-in for ExitGames.Client.Photon's PhotonPeer: a client peer that exchanges requests, responses and events in this process with PhotonServer.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public class PhotonPeer
    {
        readonly Queue<Action> incoming = new Queue<Action>();
        PhotonServerConnection connection;

        /// <summary>
        /// Photon picks its socket by protocolType (UDP, TCP and others); here no socket is opened
        /// and the protocol is ignored.
        /// </summary>
        public PhotonPeer(ConnectionProtocol protocolType)
        {
        }

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : this(protocolType)
        {
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; set; }

        public PeerStateValue PeerState { get; private set; }

        public static bool RegisterType(Type customType, byte code, SerializeMethod serializeMethod, DeserializeMethod constructor)
        {
            return Protocol.RegisterType(customType, code, serializeMethod, constructor);
        }

        // Connects to the server stand-in; the outcome reaches the listener as a status on the next Service().
        public virtual bool Connect(string serverAddress, string applicationName)
        {
            if (PeerState != PeerStateValue.Disconnected)
                return false;
            PeerState = PeerStateValue.Connecting;
            PhotonServerConnection opened = new PhotonServerConnection(this, serverAddress, applicationName);
            if (!PhotonServer.Current.OnConnect(opened))
            {
                Enqueue(() =>
                {
                    PeerState = PeerStateValue.Disconnected;
                    Listener.OnStatusChanged(StatusCode.ExceptionOnConnect);
                });
                return true;
            }
            connection = opened;
            Enqueue(() =>
            {
                PeerState = PeerStateValue.Connected;
                Listener.OnStatusChanged(StatusCode.Connect);
            });
            return true;
        }

        public virtual void Disconnect()
        {
            if (connection == null)
                return;
            PhotonServerConnection closed = connection;
            connection = null;
            PeerState = PeerStateValue.Disconnecting;
            PhotonServer.Current.OnDisconnect(closed);
            // What the closed connection had sent and was not yet delivered is dropped with it.
            lock (incoming)
                incoming.Clear();
            Enqueue(() =>
            {
                PeerState = PeerStateValue.Disconnected;
                Listener.OnStatusChanged(StatusCode.Disconnect);
            });
        }

        // Sends a request; false when the peer isn't connected. The server's answer arrives on a later Service().
        public virtual bool OpCustom(OperationRequest operationRequest, bool sendReliable, byte channelId, bool encrypt)
        {
            if (connection == null)
                return false;
            OperationRequest sent = new OperationRequest
            {
                OperationCode = operationRequest.OperationCode,
                Parameters = Protocol.Copy(operationRequest.Parameters) ?? new Dictionary<byte, object>()
            };
            // Photon only queues a request until Service sends it. Here the server handles it
            // inside this call, on the caller's thread. sendReliable, channelId and encrypt are
            // ignored, so nothing is lost or refused for want of encryption.
            OperationResponse answer = PhotonServer.Current.OnOperationRequest(connection, sent);
            if (answer != null)
            {
                OperationResponse received = new OperationResponse
                {
                    OperationCode = answer.OperationCode,
                    ReturnCode = answer.ReturnCode,
                    DebugMessage = answer.DebugMessage,
                    Parameters = Protocol.Copy(answer.Parameters) ?? new Dictionary<byte, object>()
                };
                Enqueue(() => Listener.OnOperationResponse(received));
            }
            return true;
        }

        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            return OpCustom(new OperationRequest { OperationCode = customOpCode, Parameters = customOpParameters }, sendReliable, 0, false);
        }

        // Delivers to the listener every response, event and status that has arrived; what the
        // server answers to requests sent meanwhile arrives by the next call.
        public virtual void Service()
        {
            int arrived;
            lock (incoming)
                arrived = incoming.Count;
            for (; arrived > 0; arrived--)
            {
                Action next;
                lock (incoming)
                    next = incoming.Dequeue();
                next();
            }
        }

        internal void Enqueue(Action callback)
        {
            lock (incoming)
                incoming.Enqueue(callback);
        }

        internal void ReceiveEvent(EventData eventData)
        {
            EventData received = new EventData
            {
                Code = eventData.Code,
                Parameters = Protocol.Copy(eventData.Parameters) ?? new Dictionary<byte, object>()
            };
            Enqueue(() => Listener.OnEvent(received));
        }

        internal void DisconnectedByServer(PhotonServerConnection closed)
        {
            if (connection != closed)
                return;
            connection = null;
            Enqueue(() =>
            {
                PeerState = PeerStateValue.Disconnected;
                Listener.OnStatusChanged(StatusCode.DisconnectByServer);
            });
        }
    }
}
