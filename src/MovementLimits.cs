/// <summary>
/// The movement limits of the entity that EntityNode4 groups: the slope scalar that the wheel
/// physics works out each step; its implementor is filled in by type.
/// </summary>
internal interface MovementLimits : ISlopeState
{
}
