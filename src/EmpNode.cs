/// <summary>
/// Groups an entity's EMP stun activation, locator countdown and locator object components under
/// one ID.
/// </summary>
internal sealed class EmpNode : Svelto.ECS.NodeWithID
{
	public Simulation.IEmpStunActivationComponent StunActivation;

	public Simulation.IEmpLocatorCoutdownComponent LocatorCountdown;

	public Simulation.IEmpLocatorObjectComponent LocatorObject;
}
