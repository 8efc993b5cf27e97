/*
 * Reports battle achievements for the local player's item categories. Add records the category of
 * each local PlayerNode15, and OnBattleCompleted, which is handed to BattleNotifier.ncz after
 * injection and to nda on framework destruction, reports each recorded category, a ranked battle
 * when online, and a full-party battle when asked to check the party. The category list is state
 * shared between these two paths, and Remove leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using Achievements;
using Svelto.Context;
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;

internal sealed class AchievementEngine : INodesEngine, IInitialize, IWaitForFrameworkDestruction, INodeEngine, IEngine
{
    private IAchievementManager _achievementManager;
    private CameraController _battleNotifier;
    private StringTable2 _partyMembers;
    private UserStatsProvider _userStats;
    /// <summary>
    /// Distinct categories seen on local player nodes; each category appears at most once, and a
    /// Rudder is stored as Wing.
    /// </summary>
    private List<ItemCategory> _categories = new List<ItemCategory>();

    [Inject]
    private IAchievementManager AchievementManager
    {
        get { return _achievementManager; }
        set { _achievementManager = value; }
    }

    [Inject]
    private CameraController BattleNotifier
    {
        get { return _battleNotifier; }
        set { _battleNotifier = value; }
    }

    [Inject]
    private StringTable2 PartyMembers
    {
        get { return _partyMembers; }
        set { _partyMembers = value; }
    }

    [Inject]
    private UserStatsProvider UserStats
    {
        get { return _userStats; }
        set { _userStats = value; }
    }

    void IInitialize.OnDependenciesInjected()
    {
        BattleNotifier.ncz(new Action<bool>(OnBattleCompleted));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        BattleNotifier.nda(new Action<bool>(OnBattleCompleted));
    }

    public Type[] AcceptedNodes()
    {
        return new Type[] { typeof(PlayerNode15) };
    }

    public void Add(INode node)
    {
        if (node is PlayerNode15)
        {
            PlayerNode15 player = node as PlayerNode15;
            // Nodes of other players are ignored, so only the local player's items count toward
            // achievements.
            if (player.PlayerId.IsLocalPlayer())
            {
                ItemCategory category = player.PlayerInfo.itemDescriptor.itemCategory;
                // Rudder folds into Wing: a local Rudder node followed by a local Wing node leaves
                // the single entry Wing.
                if (category == ItemCategory.Rudder)
                {
                    category = ItemCategory.Wing;
                }
                if (!_categories.Contains(category))
                {
                    _categories.Add(category);
                }
            }
        }
    }

    public void Remove(INode node)
    {
    }

    private void OnBattleCompleted(bool checkParty)
    {
        // One CompletedBattle call for each recorded category, in the order the categories were
        // first added.
        for (int i = 0; i < _categories.Count; i++)
        {
            AchievementManager.CompletedBattle(_categories[i]);
        }
        if (WorldSwitchController.IsOnline())
        {
            AchievementManager.CompletedRankedBattle();
        }
        if (checkParty)
        {
            // A rank of 255 skips the party check entirely.
            int rank = UserStats.GetUserRank();
            if (rank != 255)
            {
                // Counts party strings whose GetIndexOf value equals the user's rank; the
                // achievement needs exactly five matches, so four or six do not award it.
                int matches = 0;
                ICollection<string> members = PartyMembers.GetAllStrings();
                foreach (string member in members)
                {
                    int memberRank = UserStats.GetIndexOf(member);
                    if (rank == memberRank)
                    {
                        matches++;
                    }
                }
                if (matches == 5)
                {
                    AchievementManager.CompletedBattleWithFullParty();
                }
            }
        }
    }
}
