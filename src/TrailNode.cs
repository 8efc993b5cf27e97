using Svelto.ECS;

/// <summary>
/// Node of a projectile or weapon with a trail: the trail's settings, its activation state, the
/// time span it was active in, and its transform. The trail fade engine shortens and restores the
/// trail through it.
/// </summary>
internal sealed class TrailNode : NodeWithID
{
	public TrailSettings ixm;

	public ActivationStateComponent ixn;

	public IDualRange ixo;

	public PositionComponent ixp;
}
