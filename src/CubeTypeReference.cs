/// <summary>
/// Pairs a cube type with an amount of that type.
/// </summary>
sealed class CubeTypeReference
{
    public CubeTypeID CubeType;
    public uint       Amount;
}
