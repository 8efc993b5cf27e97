using Svelto.ECS;

/// <summary>
/// A machine whose stun the screen-edge indicators follow: its rigid body, which they point at,
/// and its stun state.
/// </summary>
internal sealed class MachineNode7 : NodeWithID
{
	public MovementData2 hqx;

	public MachineStunStateBase hqy;
}
