/// <summary>
/// Pairs a cube type with an unsigned index for one cube.
/// </summary>
internal sealed class CubeInfo
{
    public CubeTypeID CubeType;
    public uint Index;
}
