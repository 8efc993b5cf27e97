/// <summary>
/// Pairs a cube type with a flag for whether it is enabled.
/// </summary>
internal sealed class CubeTypeEntry
{
    public CubeTypeID cubeType;
    public bool isEnabled;
}
