/*
 * Turns a SpawnRobot Photon event into ProfileData and dispatches it to listeners.
 */
using Simulation.Hardware.Weapons;
using UnityEngine;

class SpawnRobotEventHandler : PhotonEventBase2<ProfileData>,
    ProfileService,
    IDataReceiver<ProfileData>,
    IEventSource
{
    public override SinglePlayerServiceLayer.Photon.SinglePlayerEventCode GetEventCode()
    {
		return SinglePlayerServiceLayer.Photon.SinglePlayerEventCode.SpawnRobot;
    }
    
    /// <summary>
    /// Reads the username, robot bytes, spawn point identifier and hash-code map from parameter
    /// keys 2, 4, 6 and 9. The constructor takes the map before the spawn point.
    /// </summary>
    protected override void HandleEvent(ExitGames.Client.Photon.EventData photonEvent)
    {
		string username = (string)photonEvent.Parameters[2];
		byte[] robotData = (byte[])photonEvent.Parameters[4];
		string spawnpointIdentifier = (string)photonEvent.Parameters[6];
		byte[] hashCodeMap = (byte[])photonEvent.Parameters[9];

        var dataModel = new ProfileData(username, robotData, hashCodeMap, spawnpointIdentifier);
        Dispatch(dataModel);
    }
}
