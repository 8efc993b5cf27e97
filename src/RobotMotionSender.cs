/*
 * Sends robot state snapshots. Each snapshot is serialized into one reused NetworkMessage and sent
 * on channel 2 as RobotMotion. A snapshot is sent only while the client is connected and is
 * otherwise dropped.
 */
using UnityEngine.Networking;

internal sealed class RobotMotionSender : NetworkClientBase
{
    private NetworkClient _client;

    private NetworkMessage _message = new NetworkMessage();

    public RobotMotionSender(NetworkClient client)
    {
        this._client = client;
    }

    public void SendRobotState(PhysicsSnapshot2 msg)
    {
        if (this._client.isConnected)
        {
            this._message.type = 0;
            this._message.data = msg.Serialize();
            this._client.SendByChannel(NetworkMsgType.RobotMotion, this._message, 2);
        }
    }
}
