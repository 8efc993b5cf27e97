/// <summary>
/// The movement limits of the entity that EntityNode4 groups; its implementor is filled in by type.
/// </summary>
internal interface MovementLimits
{
}
