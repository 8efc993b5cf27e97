/// <summary>
/// Exposes a single read-only max turn rate while stopped.
/// </summary>
interface DamageData
{
    float maxTurnRateStopped { get; }
}
