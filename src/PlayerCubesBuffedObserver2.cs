/// <summary>
/// Typed Svelto observer over PlayerCubesBuffedObserver for PlayerCubesBuffedDependency, adding
/// nothing beyond the base constructor.
/// </summary>
internal sealed class PlayerCubesBuffedObserver2 : Svelto.Observer.IntraNamespace.Observer<Simulation.TeamBuff.PlayerCubesBuffedDependency> {
    public PlayerCubesBuffedObserver2(PlayerCubesBuffedObserver observable) : base(observable) {
    }
}
