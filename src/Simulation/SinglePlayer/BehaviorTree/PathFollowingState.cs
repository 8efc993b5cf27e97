/*
 * Path following states; Start comes last, so its implicit value is 3, not 0.
 */
namespace Simulation.SinglePlayer.BehaviorTree
{
    public enum PathFollowingState
    {
        Running,
        Complete,
        Failed,
        Start,
    }
}
