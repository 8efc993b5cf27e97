/// <summary>
/// Power component of a machine entity's node.
/// </summary>
internal interface PowerComponent
{
}
