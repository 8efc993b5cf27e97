/*
 * Crate categories, crate sources and keys for extra loot data.
 */
namespace Loot
{
    public enum CrateCategory
    {
        /// <summary>
        /// Undefined is -1, so Rusty holds 0 and is the default value, and Bronze through Cosmetic
        /// follow as 1 to 6.
        /// </summary>
        Undefined = -1,
        Rusty = 0,
        Bronze,
        Silver,
        Gold,
        Diamond,
        Protonium,
        Cosmetic
    }

    public enum CrateSource
    {
        BattleVictory,
        BattleDefeat,
        BattleDestroyed,
        Singleplayer,
        DailyLogin,
        Shop,
        Promo,
        Rebate,
        Tutorial,
        LevelUp,
        Brawl,
        Steam,
        Xsolla,
        BattleDraw,
        EarlyAccessReward,
    }

    public enum LootExtraData
    {
        SinglePlayerKills,
        DailyCrateTomorrow,
        RebateMessageStringKey,
        BatchNo,
        CrateNo
    }
}
