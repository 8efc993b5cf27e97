using System;
using System.Collections;

/// <summary>
/// The CPU budget of the robot being built, as CapacityTracker keeps it: the maximum CPU and the
/// extra CPU above it, what the robot uses once the cosmetic share under its cap is left out, and
/// listeners for that figure and for the cosmetic share.
/// </summary>
internal interface BrawlService
{
    void AddRemainingChangedListener(Action<uint> listener);
    void RemoveRemainingChangedListener(Action<uint> listener);
    void AddCosmeticChangedListener(Action<uint> listener);
    void RemoveCosmeticChangedListener(Action<uint> listener);
    void NotifyChanged();
    IEnumerator LoadStats();
    IEnumerator WaitForStatsRoutine();
    uint BaseCapacity();
    uint BonusCapacity();
    uint RemainingCapacity();
    uint CosmeticCapacity();
}
