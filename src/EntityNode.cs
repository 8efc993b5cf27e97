/*
 * Node keyed by ID that gives engines the position, projectile visual and motion, activation,
 * dual-range and hit-event components.
 */
using Svelto.ECS;

internal sealed class EntityNode : NodeWithID
{
	public PositionComponent identity;

	public ProjectileVisuals movement;

	public ProjectileMotion health;

	public ActivationStateComponent camera;

	public IDualRange network;

	public HitEvents score;
}
