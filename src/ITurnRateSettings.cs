/// <summary>
/// Exposes one read-only float, maxTurnRateMoving.
/// </summary>
interface ITurnRateSettings
{
    float maxTurnRateMoving { get; }
}
