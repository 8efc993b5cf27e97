/// <summary>
/// Stores a read-write MovementKeyframe under the name RigidBodyState.
/// </summary>
interface IRigidBodyHolder
{
    MovementKeyframe RigidBodyState { get; set; }
}
