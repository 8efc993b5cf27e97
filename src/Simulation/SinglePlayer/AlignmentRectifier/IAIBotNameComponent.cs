/*
 * Exposes an AI bot's name as one read-only string.
 */
namespace Simulation.SinglePlayer.AlignmentRectifier
{
    public interface IAIBotNameComponent
    {
        string botName { get; }
    }
}
