/*
 * Observer bound to the ObservableObstacleDisableHelpArrows instance given at construction.
 */
using Svelto.Observer;

sealed class SimpleObserver : Observer
{
    public SimpleObserver(ObservableObstacleDisableHelpArrows observable) : base(observable)
    {
    }
}
