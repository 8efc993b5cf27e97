/// <summary>
/// Position component of a machine entity's node.
/// </summary>
internal interface LocationComponent
{
}
