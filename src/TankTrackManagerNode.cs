using Svelto.ECS;

/// <summary>
/// Node of a machine with tank tracks, built beside its AudioNode when the machine has back parts;
/// it marks the machine and carries no component of its own.
/// </summary>
internal sealed class TankTrackManagerNode : NodeWithID
{
}
