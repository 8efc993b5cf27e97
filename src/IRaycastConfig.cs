/// <summary>
/// Exposes one read-only int, raycastLayer, for raycast configuration.
/// </summary>
interface IRaycastConfig
{
    int raycastLayer { get; }
}
