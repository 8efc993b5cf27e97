/// <summary>
/// Experience categories, totals, level values, clan figures and caption variants. The members take
/// implicit values counting up from 0.
/// </summary>
internal enum ExperienceType
{
    BATTLE_XP,
    PARTY_XP,
    PREMIUM_XP,
    LEAGUE_XP,
    MASTERY_XP,
    TOTAL_GAINED_XP,
    TOTAL_XP,
    LEVEL,
    LEVELS_GAINED,
    SEASON_XP,
    CLAN_AVERAGE_XP,
    CLAN_TOTAL_XP,
    CLAN_ROBITS,
    PARTY_XP_CAPTION,
    PREMIUM_XP_CAPTION,
    LEAGUE_XP_CAPTION,
    MASTERY_XP_CAPTION
}
