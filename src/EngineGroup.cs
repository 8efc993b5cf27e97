using Svelto.Ticker.Legacy;

/// <summary>
/// Bound in the battle contexts and put on the ticker once their services are bound. No caller
/// names a dependency or member of it beyond the tick, so its tick does nothing.
/// </summary>
internal sealed class EngineGroup : ITickable
{
    public void Tick(float deltaSec)
    {
    }
}
