using Svelto.ECS;

/// <summary>
/// Entity node that BasicEntityDescriptor builds for each of its entities; it marks the entity's
/// machine status and holds no components of its own.
/// </summary>
internal sealed class MachineStatusNode : NodeWithID
{
}
