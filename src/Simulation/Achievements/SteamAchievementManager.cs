/*
 * Reports game events to Steam as one-off achievements or as stat increments. Each public method
 * maps its event to SetAchievement or IncrementStat. Three lookup tables choose the achievement or
 * stat by item category for module activations, kills and completed battles. Every Steam write
 * runs as a TaskRunner coroutine that first requests the current stats and waits for the
 * UserStatsReceived callback, so writes happen later and only once stats arrive. Failures are
 * logged, never thrown.
 */
using System;
using System.Collections;
using Achievements;
using Steamworks;

namespace Simulation.Achievements
{
    public class SteamAchievementManager : IAchievementManager
    {
        /// <summary>
        /// Read by ActivatedModule. A listed module earns its achievement when a single call
        /// reports at least Quantity, here 5, uses.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ItemCategory, ItemGrant> _battleRequirements =
            new System.Collections.Generic.Dictionary<ItemCategory, ItemGrant>()
            {
                {ItemCategory.ShieldModule, new ItemGrant(ItemCategory.ShieldModule, ItemDefinition.Use_DiscShieldModule_5X, 5)},
                {ItemCategory.CloakModule, new ItemGrant(ItemCategory.CloakModule, ItemDefinition.Use_CloakModule_5X, 5)},
                {ItemCategory.EmpModule, new ItemGrant(ItemCategory.EmpModule, ItemDefinition.Use_EmpModule_5X, 5)},
                {ItemCategory.TeleportModule, new ItemGrant(ItemCategory.TeleportModule, ItemDefinition.Use_TeleportModule_5X, 5)},
                {ItemCategory.EnergyModule, new ItemGrant(ItemCategory.EnergyModule, ItemDefinition.Use_EnergyModule_5X, 5)},
                {ItemCategory.RadarModule, new ItemGrant(ItemCategory.RadarModule, ItemDefinition.Use_RadarModule_5X, 5)}
            };

        /// <summary>
        /// Read by MadeAKill. Each kill with a listed category adds 1 to its stat, and the Quantity
        /// here is not read.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ItemCategory, ItemGrant> _killRequirements =
            new System.Collections.Generic.Dictionary<ItemCategory, ItemGrant>()
            {
                {ItemCategory.LaserCannon, new ItemGrant(ItemCategory.LaserCannon, ItemDefinition.Stat_Kill_LaserCannon, 1)},
                {ItemCategory.PlasmaCannon, new ItemGrant(ItemCategory.PlasmaCannon, ItemDefinition.Stat_Kill_PlasmaCannon, 1)},
                {ItemCategory.RailGun, new ItemGrant(ItemCategory.RailGun, ItemDefinition.Stat_Kill_RailGun, 1)},
                {ItemCategory.TeslaRam, new ItemGrant(ItemCategory.TeslaRam, ItemDefinition.Stat_Kill_TeslaRam, 1)},
                {ItemCategory.Aeroflak, new ItemGrant(ItemCategory.Aeroflak, ItemDefinition.Stat_Kill_Aeroflak, 1)},
                {ItemCategory.Ion, new ItemGrant(ItemCategory.Ion, ItemDefinition.Stat_Kill_Ion, 1)},
                {ItemCategory.RocketLauncher, new ItemGrant(ItemCategory.RocketLauncher, ItemDefinition.Stat_Kill_RocketLauncher, 1)},
                {ItemCategory.Seeker, new ItemGrant(ItemCategory.Seeker, ItemDefinition.Stat_Kill_Seeker, 1)},
                {ItemCategory.Chaingun, new ItemGrant(ItemCategory.Chaingun, ItemDefinition.Stat_Kill_Chaingun, 1)},
                {ItemCategory.RotorBlade, new ItemGrant(ItemCategory.RotorBlade, ItemDefinition.Stat_Kill_RotorBlade, 1)},
                {ItemCategory.MechLeg, new ItemGrant(ItemCategory.MechLeg, ItemDefinition.Stat_Kill_MechLeg, 1)},
                {ItemCategory.InsectLeg, new ItemGrant(ItemCategory.InsectLeg, ItemDefinition.Stat_Kill_InsectLeg, 1)},
                {ItemCategory.Wing, new ItemGrant(ItemCategory.Wing, ItemDefinition.Stat_Kill_Wing, 1)},
                {ItemCategory.Wheel, new ItemGrant(ItemCategory.Wheel, ItemDefinition.Stat_Kill_Wheel, 1)},
                {ItemCategory.TankTrack, new ItemGrant(ItemCategory.TankTrack, ItemDefinition.Stat_Kill_TankTrack, 1)},
                {ItemCategory.HoverBlade, new ItemGrant(ItemCategory.HoverBlade, ItemDefinition.Stat_Kill_HoverBlade, 1)},
            };

        /// <summary>
        /// Read by CompletedBattle, and covers movement categories only. Each completed battle with
        /// a listed category adds 1 to its stat.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<ItemCategory, ItemGrant> _winRequirements =
            new System.Collections.Generic.Dictionary<ItemCategory, ItemGrant>()
            {
                {ItemCategory.RotorBlade, new ItemGrant(ItemCategory.RotorBlade, ItemDefinition.Stat_Play_RotorBlade, 1)},
                {ItemCategory.MechLeg, new ItemGrant(ItemCategory.MechLeg, ItemDefinition.Stat_Play_MechLeg, 1)},
                {ItemCategory.InsectLeg, new ItemGrant(ItemCategory.InsectLeg, ItemDefinition.Stat_Play_InsectLeg, 1)},
                {ItemCategory.Wing, new ItemGrant(ItemCategory.Wing, ItemDefinition.Stat_Play_Wing, 1)},
                {ItemCategory.Wheel, new ItemGrant(ItemCategory.Wheel, ItemDefinition.Stat_Play_Wheel, 1)},
                {ItemCategory.TankTrack, new ItemGrant(ItemCategory.TankTrack, ItemDefinition.Stat_Play_TankTrack, 1)},
                {ItemCategory.HoverBlade, new ItemGrant(ItemCategory.HoverBlade, ItemDefinition.Stat_Play_HoverBlade, 1)},
            };

        public SteamAchievementManager()
        {
        }

        public void CompletedTutorial()
        {
            this.SetAchievement(ItemDefinition.Complete_Tutorial);
        }

        public void CompletedRankedBattle()
        {
            this.SetAchievement(ItemDefinition.Play_First_Ranked_Battle);
        }

        public void CompletedBattleWithFullParty()
        {
            this.IncrementStat(ItemDefinition.Stat_Win_FullParty, 1);
        }

        public void CapturedPoint()
        {
            this.IncrementStat(ItemDefinition.Stat_CapturePoint, 1);
        }

        public void CompletedHealFrom20To100()
        {
            this.IncrementStat(ItemDefinition.Stat_Heal_20_To_100, 1);
        }

        public void CompletedKillWithTeslaAfterDecloaked()
        {
            this.SetAchievement(ItemDefinition.Kill_Tesla_After_2Sec_Decloak);
        }

        public void ReachedMastery10OnCRFBot()
        {
            this.SetAchievement(ItemDefinition.Earn_Mastery_10_CRF_Bot);
        }

        /// <summary>
        /// robitAmount is added as it is. Zero still triggers a full stats request and store, and a
        /// negative amount lowers the stat.
        /// </summary>
        public void EarnRobitsFromCRF(int robitAmount)
        {
            this.IncrementStat(ItemDefinition.Stat_Earn_Robits_CRF, robitAmount);
        }

        /// <summary>
        /// Sets every league achievement up to and including leagueNumber. For example, 2 sets
        /// Bronze, Silver and Gold. Values above 4 set all five and then loop on without effect.
        /// Each grant starts its own stats-request coroutine.
        /// </summary>
        public void ReachedLeague(uint leagueNumber)
        {
            for (int i = 0; i <= leagueNumber; i++)
            {
                if (i == 0)
                    this.SetAchievement(ItemDefinition.Earn_BronzeLeague);

                if (i == 1)
                    this.SetAchievement(ItemDefinition.Earn_SilverLeague);

                if (i == 2)
                    this.SetAchievement(ItemDefinition.Earn_GoldLeague);

                if (i == 3)
                    this.SetAchievement(ItemDefinition.Earn_DiamondLeague);

                if (i == 4)
                    this.SetAchievement(ItemDefinition.Earn_ProtoniumLeague);
            }
        }

        public void CompletedBattle(ItemCategory category)
        {
            ItemGrant requirement;
            // Categories not in the table are ignored.
            if (_winRequirements.TryGetValue(category, out requirement))
            {
                this.IncrementStat(requirement.Item, 1);
            }
        }

        /// <summary>
        /// Nothing is accumulated between calls. ActivatedModule(ShieldModule, 3) does nothing,
        /// even when repeated; a single call with 5 or more sets the achievement.
        /// </summary>
        public void ActivatedModule(ItemCategory category, int amount = 1)
        {
            ItemGrant requirement;
            if (_battleRequirements.TryGetValue(category, out requirement))
            {
                if (amount >= requirement.Quantity)
                {
                    SetAchievement(requirement.Item);
                }
            }            
        }

        public void MadeAKill(ItemCategory category)
        {
            ItemGrant requirement;
            if (_killRequirements.TryGetValue(category, out requirement))
            {
                this.IncrementStat(requirement.Item, 1);
            }
        }

        /// <summary>
        /// Queues the write behind WaitForSteamStats. StoreStats is tried only if SetAchievement
        /// succeeded; each failure is logged with the achievement name.
        /// </summary>
        void SetAchievement(ItemDefinition achievement)
        {
            TaskRunner.Instance.Run(
                WaitForSteamStats(
                    () =>
                    {
                        if (SteamUserStats.SetAchievement(achievement.ToString()))
                        {
                            if (!SteamUserStats.StoreStats())
                            {
                                Utility.Console.LogError(string.Format("Failed to store StatID: {0}", achievement.ToString()));
                            }
                        }
                        else
                        {
                            Utility.Console.LogError(string.Format("Failed to set AchievementID: {0}", achievement.ToString()));
                        }
                    }));
        }

        /// <summary>
        /// Read-modify-write after fresh stats arrive: it fetches the stat, adds amount and sets
        /// the sum. For example, a stat of 7 with amount 3 becomes 10. A failed fetch or set logs
        /// and skips the store.
        /// </summary>
        void IncrementStat(ItemDefinition stat, int amount)
        {
            TaskRunner.Instance.Run(
                WaitForSteamStats(
                    () =>
                    {
                        int result = 0;
                        // Passing an out int selects Steamworks' integer GetStat overload, so this
                        // is meant for integer stats.
                        if (SteamUserStats.GetStat(stat.ToString(), out result))
                        {
                            result += amount;
                            if (SteamUserStats.SetStat(stat.ToString(), result))
                            {
                                if (!SteamUserStats.StoreStats())
                                {
                                    Utility.Console.LogError(string.Format("Failed to store StatID: {0}", stat.ToString()));
                                }
                            }

                            else
                            {
                                Utility.Console.LogError(string.Format("Failed to set StatID: {0}", stat.ToString()));
                            }
                        }
                        else
                        {
                            Utility.Console.LogError(string.Format("Failed to fetch StatID: {0}", stat.ToString()));
                        }
                    }));
        }

        /// <summary>
        /// Gate for every Steam write. If Steam isn't ready it logs and ends without running the
        /// action. Otherwise it registers a UserStatsReceived callback, asks for the current stats,
        /// and yields one frame at a time until the callback records a result. It then runs the
        /// action on OK or Fail.
        /// </summary>
        IEnumerator WaitForSteamStats(Action resultSuccessfulAction)
        {
            if (SteamInitializer.GetInstance().IsSteamReady())
            {
                // Nullable, so the loop can tell that no callback has arrived yet apart from any
                // EResult value. The lambda below writes to this local.
                EResult? result = null;
                Callback<UserStatsReceived_t>.Create(
                    id =>
                    {
                        result = id.m_eResult;
                    });

                // If the request can't be issued, the action is dropped after logging.
                if (!SteamUserStats.RequestCurrentStats())
                {
                    Utility.Console.LogError("SteamAchievementManager failed requesting stats from Steam.");
                    yield break;
                }

                // There is no timeout: if the callback never fires, the coroutine keeps yielding
                // and the action never runs.
                while (result == null)
                {
                    yield return null;
                }

                // Both OK and Fail count as stats received here. Any other result is logged and
                // the action dropped.
                if (result == EResult.k_EResultOK || result == EResult.k_EResultFail)
                {
                    resultSuccessfulAction();
                }
                else
                {
                    Utility.Console.LogError(string.Format("User Stat Results Error: {0}", result.ToString()));
                }
            }
            else
            {
                // The action is dropped, not retried, when Steam isn't ready.
                Utility.Console.Log("SteaAchievementManager Failure - Couldn't initialize Steamcall SteamUserStats.RequestCurrentStats()");
            }
        }
    }
}
