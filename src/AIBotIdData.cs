/*
 * Holds the player, team and machine ids of an AI bot, all fixed at construction; the player and
 * team ids can be read only through the interface, while the machine id is public on the class
 * itself.
 */
using Simulation.SinglePlayer;

sealed class AIBotIdData:IAIBotIdDataComponent
{
    public AIBotIdData(int playerId, int teamId, int machineId)
    {
        _playerId = playerId;
        _teamId = teamId;
        _machineId = machineId;
    }

    int IAIBotIdDataComponent.playerId
    {
        get
        {
            return _playerId;
        }
    }

    int IAIBotIdDataComponent.teamId
    {
        get
        {
            return _teamId;
        }
    }

    public int machineId
    {
        get
        {
            return _machineId;
        }
    }

    readonly int _playerId;
    readonly int _teamId;
    readonly int _machineId;
}
