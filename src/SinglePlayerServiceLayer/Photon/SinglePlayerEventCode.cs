/*
 * Byte-backed event codes numbered consecutively from 0 to 6, each value naming one event kind.
 */
namespace SinglePlayerServiceLayer.Photon
{
    public enum SinglePlayerEventCode : byte
    {
        DuplicateLogin = 0,
        DevMessage = 1,
        NewSessionId = 2,
        SpawnRobot = 3,
        SpawnRobotError = 4,
        UpdateExperience = 5,
        NoRobotFoundError = 6
    }
}
