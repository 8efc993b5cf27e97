/*
 * Tracks, per target type, which server group each target belongs to and which targets are enemies
 * of the local player's group. AddTarget puts a target in its group and in a fixed original
 * roster; MoveTarget and RemoveTarget change only the current grouping. Every change rebuilds the
 * cached enemy list once Initialize has set the local player. Most queries index the per-type maps
 * directly, so the type, and the local player under TargetType.Player, must be registered first.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using System;
using System.Collections.ObjectModel;

internal sealed class TargetLockTracker
{
    /// <summary>
    /// Target ID to the ID of the group it is in now.
    /// </summary>
    Dictionary<TargetType, Dictionary<int, int>> targetGroups = new Dictionary<TargetType, Dictionary<int, int>>(default(TargetTypeComparer));
    /// <summary>
    /// Group ID to the targets in it now; MoveTarget and RemoveTarget keep it in step with
    /// targetGroups.
    /// </summary>
    Dictionary<TargetType, Dictionary<int, List<int>>> lockedTargets = new Dictionary<TargetType, Dictionary<int, List<int>>>(default(TargetTypeComparer));
    /// <summary>
    /// Group ID to every target ever added to it; MoveTarget and RemoveTarget leave it unchanged.
    /// </summary>
    Dictionary<TargetType, Dictionary<int, List<int>>> originalTargets = new Dictionary<TargetType, Dictionary<int, List<int>>>(default(TargetTypeComparer));
    /// <summary>
    /// Cache of targets in groups other than the local player's, rebuilt by RefreshEnemyTargets.
    /// </summary>
    Dictionary<TargetType, List<int>> enemyTargets = new Dictionary<TargetType, List<int>>(default(TargetTypeComparer));
    int localPlayerId = 0;

    bool initialized = false;
    /// <summary>
    /// Actions queued by WhenInitialized before Initialize ran.
    /// </summary>
    Action onInitialized;

    public TargetLockTracker()
    {
    }

    internal int GetLocalTargetId()
    {
        return localPlayerId;
    }

    public bool HasTargets()
    {
        // AddTarget fills both maps together, so this is true once any target has been added.
        return lockedTargets.Count > 0 && targetGroups.Count > 0;
    }

    public bool IsInitialized()
    {
        return initialized;
    }

    /// <summary>
    /// Neither runs queued WhenInitialized actions nor rebuilds enemy caches; both wait for the
    /// next AddTarget.
    /// </summary>
    public void Initialize(int localPlayerID)
    {
        initialized = true;
        localPlayerId = localPlayerID;
    }

    public bool IsLocalTarget(TargetType targetType, int targetID)
    {
        return targetType == TargetType.Player && IsInitialized() && targetID == GetLocalTargetId();
    }


    /// <summary>
    /// The first target of a type creates all four per-type collections. A repeated targetID
    /// throws, because Dictionary.Add rejects duplicate keys.
    /// </summary>
    public void AddTarget(TargetType targetType, int targetID, int serverID)
    {
        if (!targetGroups.ContainsKey(targetType))
        {
            targetGroups[targetType] = new Dictionary<int, int>();

            lockedTargets[targetType] = new Dictionary<int, List<int>>();
            originalTargets[targetType] = new Dictionary<int, List<int>>();

            enemyTargets[targetType] = new List<int>();
        }

        targetGroups[targetType].Add(targetID, serverID);

        if (!lockedTargets[targetType].ContainsKey(serverID))
        {
            lockedTargets[targetType].Add(serverID, new List<int>());
        }

        if (!originalTargets[targetType].ContainsKey(serverID))
        {
            originalTargets[targetType].Add(serverID, new List<int>());
        }

        lockedTargets[targetType][serverID].Add(targetID);
        originalTargets[targetType][serverID].Add(targetID);

        RefreshEnemyTargets(targetType);

        // Queued actions run once and the delegate is cleared, so later AddTarget calls do not run
        // them again.
        if (IsInitialized())
        {
            if (onInitialized != null)
            {
                onInitialized();
                onInitialized = null;
            }
        }
    }

    /// <summary>
    /// A target not yet known is simply put in the new group. Example: group 5 holds targets 1, 2
    /// and 3; moving 2 to group 7 leaves 1 and 3 current in group 5, while its original list still
    /// has all three.
    /// </summary>
    public void MoveTarget(TargetType targetType, int targetID, int newServerDomainID)
    {
        if (targetGroups[targetType].ContainsKey(targetID))
        {
            int serverId = targetGroups[targetType][targetID];

            if (lockedTargets[targetType].ContainsKey(serverId))
            {
                lockedTargets[targetType][serverId].Remove(targetID);
            }
        }

        if (!lockedTargets[targetType].ContainsKey(newServerDomainID))
        {
            lockedTargets[targetType][newServerDomainID] = new List<int>();
        }

        lockedTargets[targetType][newServerDomainID].Add(targetID);
        
        targetGroups[targetType][targetID] = newServerDomainID;

        RefreshEnemyTargets(targetType);
    }

    /// <summary>
    /// The target stays in originalTargets, so GetLinkBalance counts it as gone.
    /// </summary>
    public void RemoveTarget(TargetType targetType, int targetId)
    {
        lockedTargets[targetType][targetGroups[targetType][targetId]].Remove(targetId);
        targetGroups[targetType].Remove(targetId);

        RefreshEnemyTargets(targetType);
    }

    public int GetTargetGroup(TargetType targetType, int targetId)
    {
        return targetGroups[targetType][targetId];
    }

    /// <summary>
    /// Scans the original rosters rather than the current ones and returns the first group whose
    /// list holds the ID, or -1.
    /// </summary>
    public int FindGroupContaining(TargetType targetType, int serverId)
    {
        int result = -1;
        using (Dictionary<int, List<int>>.Enumerator enumerator = originalTargets[targetType].GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value.Contains(serverId))
                {
                    result = enumerator.Current.Key;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the group of the first entry whose group differs from the target's own, or -1 when
    /// all targets of the type share one group.
    /// </summary>
    public int FindOtherGroup(TargetType targetType, int targetId)
    {
        int result = -1;
        Dictionary<int, int>.Enumerator enumerator = targetGroups[targetType].GetEnumerator();
        while (enumerator.MoveNext() && result == -1)
        {
            if (targetGroups[targetType][targetId] != enumerator.Current.Value)
            {
                result = enumerator.Current.Value;
            }
        }
        return result;
    }

    public bool IsSameGroupAsLocal(TargetType targetType, int targetID)
    {
        if (!IsInitialized()) return false;

        return targetGroups[targetType][targetID] == targetGroups[TargetType.Player][GetLocalTargetId()];
    }

    public bool IsLocalGroup(int serverLocationId)
    {
        if (!IsInitialized()) return false;

        return targetGroups[TargetType.Player][GetLocalTargetId()] == serverLocationId;
    }

    /// <summary>
    /// Returns the live cached list. Before Initialize it stays empty because refreshes are
    /// skipped; after it, an empty cache is rebuilt once more before returning.
    /// </summary>
    public List<int> GetReadyTargets(TargetType targetType)
    {
        if (!initialized || enemyTargets[targetType].Count > 0)
            return enemyTargets[targetType];

        RefreshEnemyTargets(targetType);
        return enemyTargets[targetType];
    }

    public int GetLocalGroup()
    {
        return targetGroups[TargetType.Player][GetLocalTargetId()];
    }

    /// <summary>
    /// Adds one entry per player outside the local group, so group IDs repeat: players in groups 1,
    /// 1, 2 and 2 with the local player in 1 give [2, 2].
    /// </summary>
    public int[] GetOtherGroups()
    {
        List<int> enemyIDs = new List<int>();

        int localPlayerServerDomainID = targetGroups[TargetType.Player][GetLocalTargetId()];
        using (Dictionary<int, int>.Enumerator enumerator = targetGroups[TargetType.Player].GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                int serverID = enumerator.Current.Value;
                if (serverID != localPlayerServerDomainID)
                {
                    enemyIDs.Add(serverID);
                }
            }
        }

        return enemyIDs.ToArray();
    }

    /// <summary>
    /// Read-only view over the live list, so it shows later moves.
    /// </summary>
    public ReadOnlyCollection<int> GetLinkedTargets(TargetType targetType, int serverID)
    {
        return lockedTargets[targetType][serverID].AsReadOnly();
    }

    /// <summary>
    /// Unlike most queries, returns 0 for an unknown type or group.
    /// </summary>
    public int CountLinkedTargets(TargetType targetType, int serverID)
    {
        if (lockedTargets.ContainsKey(targetType) && lockedTargets[targetType].ContainsKey(serverID))
            return lockedTargets[targetType][serverID].Count;
        return 0;
    }

    /// <summary>
    /// True only when exactly one group has current targets, with serverID set to that group. With
    /// two or more it returns false at the second, leaving serverID on that group; with none,
    /// serverID stays -1.
    /// </summary>
    public bool TryGetSoleLink(TargetType targetType, out int serverID)
    {
        int count = 0;
        serverID = -1;

        foreach (KeyValuePair<int, List<int>> dicPair in lockedTargets[targetType])
        {
            if (dicPair.Value.Count > 0)
            {
                ++count;
                serverID = dicPair.Key;

                if (count > 1)
                {
                    return false;
                }
            }
        }

        if (count == 1) // Only one ID has been found
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Original members minus current ones; in the MoveTarget example, group 5 gives 3 − 2 = 1.
    /// Both entries must exist for the group.
    /// </summary>
    public int GetLinkBalance(TargetType targetType, int serverID)
    {
        int serverLockedOn = lockedTargets[targetType][serverID].Count;
        int originalCount = originalTargets[targetType][serverID].Count;

        return originalCount - serverLockedOn;
    }

    /// <summary>
    /// Runs the action at once when initialized; otherwise it waits for the next AddTarget.
    /// </summary>
    public void WhenInitialized(Action action)
    {
        if (IsInitialized())
        {
            action();
        }
        else
        {
            onInitialized += action;
        }
    }

    /// <summary>
    /// Does nothing until Initialize, and after that needs the local player registered as a Player
    /// target. Targets in the local group are left out.
    /// </summary>
    void RefreshEnemyTargets(TargetType targetType)
    {
        if (!initialized)
            return;

        enemyTargets[targetType].Clear();
        
        int freindlyServerId = targetGroups[TargetType.Player][GetLocalTargetId()];
        foreach (KeyValuePair<int, List<int>> lockedPair in lockedTargets[targetType])
        {
            if (lockedPair.Key != freindlyServerId)
            {
                enemyTargets[targetType].AddRange(lockedPair.Value);
            }
        }
    }

    /// <summary>
    /// Returns the live original-roster map, not a copy.
    /// </summary>
    public Dictionary<int, List<int>> GetReverseLinks(TargetType targetType)
    {
        return originalTargets[targetType];
    }
}
