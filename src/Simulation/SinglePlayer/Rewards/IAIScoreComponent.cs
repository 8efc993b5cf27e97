/*
 * Holds an AI player's score as one settable int.
 */
namespace Simulation.SinglePlayer.Rewards
{
    public interface IAIScoreComponent
    {
        int score { get; set; }
    }
}
