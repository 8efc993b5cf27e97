/// <summary>
/// A weapon whose hits stack a buff; BuffStackEngine counts the stacks of the local player's.
/// </summary>
internal sealed class BuffStackNode : Svelto.ECS.NodeWithID
{
	public IBuffStackComponent buffStack;

	public WeaponConfig owner;
}
