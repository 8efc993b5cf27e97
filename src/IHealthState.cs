using Svelto.ECS.Legacy;

/// <summary>
/// A player's health events, and the drain that empties its power while it is set.
/// </summary>
interface IHealthState
{
    Dispatcher<IHealthState, int> GetHealthObserver();
    Dispatcher<IHealthState, int> GetDepletedObservable();
    Dispatcher<IHealthState, ValueSnapshot> GetDrainObservable();
    float GetDrainRate();
    void SetDrainRate(float value);
    bool IsDraining();
    void SetDraining(bool value);
}
