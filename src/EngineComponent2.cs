/// <summary>
/// Exposes a single read-only integer level value.
/// </summary>
internal interface EngineComponent2
{
    int level { get; }
}
