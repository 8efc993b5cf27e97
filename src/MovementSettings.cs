/// <summary>
/// The movement settings of the entity that EntityNode4 groups; its implementor is filled in by type.
/// </summary>
internal interface MovementSettings
{
    float acceleration { get; }
}
