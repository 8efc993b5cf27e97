/*
 * Registers for robot motion network messages and passes each message's data payload to the hit
 * receiver's ProcessPacket.
 */
using UnityEngine.Networking;

internal sealed class RobotMotionHandler
{
	WeaponHitReceiver player2Mono;
	
	public RobotMotionHandler(NetworkClient client, WeaponHitReceiver componentPlayer2)
	{
		client.RegisterHandler(NetworkMsgType.RobotMotion, InterpretMotion);
		player2Mono = componentPlayer2;
	}
	
	private void InterpretMotion(UnityEngine.Networking.NetworkMessage netMsg)
	{
		var robotData = netMsg.ReadMessage<NetworkMessage>();
		
		player2Mono.ProcessPacket(robotData.data);
	}
}
