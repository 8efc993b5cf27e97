// Stand-in for ExitGames.Client.Photon.LoadBalancing's LoadBalancingPeer: a PhotonPeer with the room operations.
using System.Collections.Generic;

namespace ExitGames.Client.Photon.LoadBalancing
{
    public class LoadBalancingPeer : PhotonPeer
    {
        // The request that OpJoinOrCreateRoom sends, and the key of the room's name in it.
        public const byte JoinOrCreateRoomCode = 250;
        public const byte RoomNameKey = 255;

        public LoadBalancingPeer(ConnectionProtocol protocolType) : base(protocolType)
        {
        }

        public LoadBalancingPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType) : base(listener, protocolType)
        {
        }

        public virtual bool OpJoinOrCreateRoom(string roomName, RoomOptions roomOptions, string lobbyName, string[] expectedUsers)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object> { { RoomNameKey, roomName } };
            return OpCustom(JoinOrCreateRoomCode, parameters, true);
        }
    }
}
