/// <summary>
/// Exposes a read-only CubeInput value.
/// </summary>
internal interface ICubeInputProvider
{
    CubeInput cubeInput { get; }
}
