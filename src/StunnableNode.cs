using Simulation;
using Svelto.ECS;

/// <summary>
/// Node of a machine that an EMP can stun: its stun state, whose machine it is, its body and its
/// player's data.
/// </summary>
class StunnableNode : NodeWithID
{
    public IMachineStunComponent stunComponent;
    public WeaponConfig ownerComponent;
    public MovementData2 rigidbodyComponent;
    public BodyData bodyData;
}
