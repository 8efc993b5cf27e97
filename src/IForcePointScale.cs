/// <summary>
/// Exposes one read-only float, forcePointScale.
/// </summary>
interface IForcePointScale
{
    float forcePointScale { get; }
}
