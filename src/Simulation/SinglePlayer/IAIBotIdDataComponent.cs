/*
 * Read-only identifiers for an AI bot: player, team and machine ids.
 */
namespace Simulation.SinglePlayer
{
    public interface IAIBotIdDataComponent
    {
        int playerId { get; }

        int teamId { get; }

        int machineId { get; }
    }
}
