/*
 * Bundles an entity's effects, transform, owner, stun duration and stun activation components so
 * Svelto.ECS engines can read them together.
 */
using Svelto.ECS;

internal sealed class EmpLocatorNode : NodeWithID
{
	public Simulation.IEmpLocatorEffectsComponent effectsComponent;

	public Simulation.IEmpLocatorTransformComponent transformComponent;

	public Simulation.IEmpLocatorOwnerComponent ownerComponent;

	public Simulation.IEmpStunDurationComponent stunDurationComponent;

	public Simulation.IEmpStunActivationComponent stunActivationComponent;
}
