/*
 * Waits frame by frame until the player target is registered and the text filter is initialized,
 * and only then sets the label. The name is resolved through two ID lookups, a string table and a
 * user-name lookup. It is filtered unless the target is the local one.
 */
using System.Collections;
using Simulation.Hardware.Weapons;
using Svelto.IoC;
using UnityEngine;

internal sealed class PlayerLabelUpdater : PlayerLabelBase
{
    [Inject]
    internal AiTeamService StatsLink { private get; set; }
    [Inject]
    internal TargetLockTracker ArenaState { private get; set; }
    [Inject]
    internal TargetRegistryService EntityIndex { private get; set; }
    [Inject]
    internal StringTable2 EntityNames { private get; set; }
    [Inject]
    internal TrieTextFilter Visibility { private get; set; }
    [Inject]
    internal UserStatsProvider NameLookup { private get; set; }

    public IEnumerator UpdateLabelRoutine(GameObject target, UILabel targetNameLabel)
    {
        // Each check yields one frame and has no timeout, so the routine keeps waiting for as long
        // as the target stays unregistered.
        while (!StatsLink.IsRegistered(TargetType.Player, target))
        {
            yield return null;
        }

        while (!Visibility.IsInitialized())
        {
            yield return null;
        }

        int ownerId = StatsLink.GetTargetId(TargetType.Player, target);
        int targetId = EntityIndex.GetTargetId(TargetType.Player, ownerId);
        string userName = EntityNames.GetString(targetId);
        string displayName = NameLookup.GetUserName(userName);

        // The local player's own name is shown unfiltered.
        if (!ArenaState.IsLocalTarget(TargetType.Player, targetId))
        {
            displayName = Visibility.Filter(displayName);
        }

        targetNameLabel.text = displayName;
    }
}
