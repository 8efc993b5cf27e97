using Svelto.ECS;

/// <summary>
/// An EMP module as its stats engine sees it: the item it is, and the countdown, stun time and
/// stun radius that its locators read when they are spawned.
/// </summary>
internal sealed class EmpModuleNode : NodeWithID
{
	public IItemHolder itemHolder;
	public IFloatParam countdown;
	public IPlayerHitTimeHolder stunTime;
	public IWarningRadiusHolder stunRadius;
}
