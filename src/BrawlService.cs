using System;
using System.Collections;

/// <summary>
/// The robot's CPU figures for the garage and the modes: what the placed cubes use, the caps, and
/// listeners told when they change. CapacityTracker holds them.
/// </summary>
internal interface BrawlService
{
    IEnumerator LoadStats();

    IEnumerator WaitForStatsRoutine();

    void NotifyChanged();

    void AddRemainingChangedListener(Action<uint> a);

    void RemoveRemainingChangedListener(Action<uint> a);

    void AddCosmeticChangedListener(Action<uint> a);

    void RemoveCosmeticChangedListener(Action<uint> a);

    uint BaseCapacity();

    uint BonusCapacity();

    uint RemainingCapacity();

    uint TotalUsed();

    uint CosmeticUsed();

    uint CosmeticCapacity();
}
