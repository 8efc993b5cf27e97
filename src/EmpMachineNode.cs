using Simulation;
using Svelto.ECS;

/// <summary>
/// An EMP locator as the stun engine sees it: when it goes off, where it is, how far it reaches,
/// how long it stuns, and whether it is on the local player's team.
/// </summary>
internal sealed class EmpMachineNode : NodeWithID
{
	public IEmpStunActivationComponent empStunActivation;

	public IEmpLocatorOwnerComponent lockableMachine;

	public IEmpLocatorTransformComponent empLocatorTransforms;

	public IEmpLocatorRangeComponent range;

	public IEmpStunDurationComponent empEffects;
}
