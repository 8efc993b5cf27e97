/*
 * Two states of the get-unstuck behaviour: still running, or finished.
 */
namespace Simulation.SinglePlayer.BehaviorTree
{
    public enum GetUnstuckState
    {
        Running,
        Finished,
    }
}
