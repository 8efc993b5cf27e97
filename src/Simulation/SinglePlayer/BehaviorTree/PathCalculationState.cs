/*
 * Whether a path calculation produced a path: NoPath at 0, PathCalculated at 1.
 */
namespace Simulation.SinglePlayer.BehaviorTree
{
    public enum PathCalculationState
    {
        NoPath,
        PathCalculated,
    }
}
