/*
 * Loads a player's post-battle XP breakdown through services and serves it through BrawlInfo as
 * numbers or formatted captions. LoadStats runs as a Svelto task: it authenticates first, and if
 * the login result is true, it runs three requests in parallel. It then copies their fields into
 * private counters and computes the current level and the level before the battle. Callers either
 * pass callbacks to RunWithCallbacks or yield the enumerator from GetEnumerator, which waits until
 * either callback fires. Values read before loading completes are the field defaults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using SocialServiceLayer.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class XpStatsProvider : BrawlInfo
{
    /// <summary>
    /// Affects only the premium caption; it is set from outside through SetPremiumUnlocked.
    /// </summary>
    private bool m_premiumUnlocked;
    private ServiceContext m_serviceContext;
    /// <summary>
    /// False while loading and when the login result is false; GetBooleanValue reports it as 1 or
    /// 0.
    /// </summary>
    private bool m_hasData;
    private int m_battleXp;
    private int m_partyXp;
    private int m_leagueXp;
    private int m_premiumXp;
    private int m_masteryXp;
    private int m_clanRobits;
    private int m_clanAverageXp;
    private int m_clanTotalXp;
    private int m_seasonXp;
    private IServiceRequestFactory m_requestFactory;
    private int m_totalXp;
    /// <summary>
    /// Defaults to 0 before a load, which differs from 1f, so the battle caption uses its
    /// multiplier form until real data arrives.
    /// </summary>
    private float m_brawlMultiplier;
    private int m_level;
    private int m_previousLevel;

    public XpStatsProvider(ServiceContext serviceContext, IServiceRequestFactory requestFactory)
    {
        m_serviceContext = serviceContext;
        m_requestFactory = requestFactory;
    }

    /// <summary>
    /// Only index 0 carries meaning; every other index returns 0.
    /// </summary>
    public int GetBooleanValue(int index)
    {
        if (index == 0)
        {
            return m_hasData ? 1 : 0;
        }
        return 0;
    }

    /// <summary>
    /// For int, any type goes through GetXp, so a caption-only type logs an error and returns 0.
    /// For string, seven types have dedicated captions. LEVEL and LEVELS_GAINED are converted as
    /// plain integers, and all other types go through FormatNumber. Any other T logs an error and
    /// returns default(T).
    /// </summary>
    public T GetValue<T>(int type, int index)
    {
        ExperienceType experienceType = (ExperienceType)type;
        if (typeof(T) == typeof(int))
        {
            return (T)Convert.ChangeType(GetXp(experienceType), typeof(T));
        }

        if (typeof(T) == typeof(string))
        {
            switch (experienceType)
            {
                case ExperienceType.PARTY_XP_CAPTION:
                    return (T)Convert.ChangeType(GetPartyXpCaption(), typeof(T));
                case ExperienceType.LEAGUE_XP_CAPTION:
                    return (T)Convert.ChangeType(GetLeagueXpCaption(), typeof(T));
                case ExperienceType.PREMIUM_XP_CAPTION:
                    return (T)Convert.ChangeType(GetPremiumXpCaption(), typeof(T));
                case ExperienceType.MASTERY_XP_CAPTION:
                    return (T)Convert.ChangeType(GetMasteryXpCaption(), typeof(T));
                case ExperienceType.CLAN_AVERAGE_XP:
                    return (T)Convert.ChangeType(GetClanAverageXpCaption(), typeof(T));
                case ExperienceType.BATTLE_XP:
                    return (T)Convert.ChangeType(GetBattleXpCaption(), typeof(T));
                case ExperienceType.CLAN_ROBITS:
                    return (T)Convert.ChangeType(GetClanRobitsCaption(), typeof(T));
                default:
                    int value = GetXp(experienceType);
                    if (experienceType == ExperienceType.LEVEL || experienceType == ExperienceType.LEVELS_GAINED)
                    {
                        // Convert.ChangeType turns the int into its plain digit string, without
                        // FormatNumber's formatting.
                        return (T)Convert.ChangeType(value, typeof(T));
                    }
                    return (T)Convert.ChangeType(FormatNumber(value), typeof(T));
            }
        }

        Utility.Console.LogError(string.Concat(new object[] { StringLookup.Lookup(1458712010), type, StringLookup.Lookup(1458711853), typeof(T) }));
        return default(T);
    }

    /// <summary>
    /// Both callbacks set the captured flag, and the loop yields one frame at a time until then. A
    /// failure is reported to ErrorReporter and then ends the enumerator the same way a success
    /// does.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        bool isFinished = false;
        RunWithCallbacks(() => isFinished = true,
                         (behaviour) =>
                         {
                             ErrorReporter.pdf(behaviour);
                             isFinished = true;
                         });

        while (!isFinished)
        {
            yield return null;
        }
    }

    public void RunWithCallbacks(Action onSuccess, Action<ServiceBehaviour> onError)
    {
        // Starts LoadStats on the shared TaskRunner and returns at once; the result arrives only
        // through the callbacks.
        TaskRunner.Instance.Run(LoadStats(onSuccess, onError));
    }

    /// <summary>
    /// Each explicit BrawlInfo member forwards to the matching public method.
    /// </summary>
    int BrawlInfo.GetCount(int id) { return GetBooleanValue(id); }

    T BrawlInfo.GetData<T>(int id, int index) { return GetValue<T>(id, index); }

    void BrawlInfo.Initialize(Action onComplete, Action<ServiceBehaviour> onError) { RunWithCallbacks(onComplete, onError); }

    IEnumerator BrawlInfo.Initialize() { return GetEnumerator(); }

    public void SetPremiumUnlocked(bool unlocked)
    {
        m_premiumUnlocked = unlocked;
    }

    private int GetXp(ExperienceType type)
    {
        switch (type)
        {
            case ExperienceType.BATTLE_XP:
                return GetBattleXp();
            case ExperienceType.PARTY_XP:
                return GetPartyXp();
            case ExperienceType.LEAGUE_XP:
                return GetLeagueXp();
            case ExperienceType.MASTERY_XP:
                return GetMasteryXp();
            case ExperienceType.PREMIUM_XP:
                return GetPremiumXp();
            case ExperienceType.TOTAL_GAINED_XP:
                return GetTotalGainedXp();
            case ExperienceType.TOTAL_XP:
                return GetTotalXp();
            case ExperienceType.LEVEL:
                return GetLevel();
            case ExperienceType.LEVELS_GAINED:
                return GetLevelsGained();
            case ExperienceType.SEASON_XP:
                return GetSeasonXp();
            case ExperienceType.CLAN_TOTAL_XP:
                return GetClanTotalXp();
            case ExperienceType.CLAN_AVERAGE_XP:
                return GetClanAverageXp();
            case ExperienceType.CLAN_ROBITS:
                return GetClanRobits();
            default:
                // Reached for the caption-only enum values and any value not listed above.
                Utility.Console.LogError(string.Concat(StringLookup.Lookup(1458712010), type, StringLookup.Lookup(1458711846)));
                return 0;
        }
    }

    private string GetClanRobitsCaption()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append('(');
        builder.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458706723)));
        builder.Append(StringLookup.Lookup(1458706707));
        builder.Append(GetClanRobits());
        builder.Append(')');
        return builder.ToString();
    }

    private string GetClanAverageXpCaption()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append('(');
        builder.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458711828)));
        builder.Append(StringLookup.Lookup(1458706707));
        builder.Append(FormatNumber(GetClanAverageXp()));
        builder.Append(')');
        return builder.ToString();
    }

    private string GetLeagueXpCaption()
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458711815)));
        builder.Append(StringLookup.Lookup(1458711914));
        builder.Append(StringLookup.Lookup(1458711908));
        builder.Append(StringLookup.Lookup(1458711903));
        return builder.ToString();
    }

    private string GetPremiumXpCaption()
    {
        string caption = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458711894));
        if (m_premiumUnlocked)
        {
            return caption;
        }

        StringBuilder builder = new StringBuilder();
        builder.Append(caption);
        builder.Append(StringLookup.Lookup(1458711914));
        builder.Append(StringLookup.Lookup(1458711740));
        builder.Append(StringLookup.Lookup(1458711903));
        return builder.ToString();
    }

    private string GetMasteryXpCaption()
    {
        string caption = StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458711734), StringLookup.Lookup(1458711696), StringLookup.Lookup(1458711681));
        return caption;
    }

    private string GetBattleXpCaption()
    {
        // Exact float comparison. Example: with a multiplier of 1.125 and 1200 battle XP, the
        // caption is the formatted XP, a space, a looked-up prefix, 1.12 (two decimals, ties to
        // even), a space, localized text and a closing parenthesis.
        if (m_brawlMultiplier != 1f)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(FormatNumber(GetBattleXp()));
            builder.Append(' ');
            builder.Append(StringLookup.Lookup(1458711803));
            builder.Append(Math.Round((double)m_brawlMultiplier, 2, MidpointRounding.ToEven));
            builder.Append(' ');
            builder.Append(StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458711799)));
            builder.Append(')');
            return builder.ToString();
        }
        // Without a multiplier the XP is shown via ToString, so its formatting differs from the
        // FormatNumber output used in the other branch.
        return GetBattleXp().ToString();
    }

    private string GetPartyXpCaption()
    {
        string caption = StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458711771));
        // The extra hint text is appended only when party XP is zero.
        if (GetPartyXp() == 0)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(caption);
            builder.Append(StringLookup.Lookup(1458743065));
            builder.Append(StringTableBase<StringTable>.Instance.GetReplaceString(StringLookup.Lookup(1458711759), StringLookup.Lookup(1458711696), StringLookup.Lookup(1458711607)));
            builder.Append(')');
            return builder.ToString();
        }
        return caption;
    }

    private int GetBattleXp()
    {
        return m_battleXp;
    }

    private int GetPartyXp()
    {
        return m_partyXp;
    }

    private int GetLeagueXp()
    {
        return m_leagueXp;
    }

    private int GetPremiumXp()
    {
        return m_premiumXp;
    }

    private int GetMasteryXp()
    {
        return m_masteryXp;
    }

    private int GetClanRobits()
    {
        return m_clanRobits;
    }

    private int GetClanAverageXp()
    {
        return m_clanAverageXp;
    }

    private int GetClanTotalXp()
    {
        return m_clanTotalXp;
    }

    private int GetSeasonXp()
    {
        return m_seasonXp;
    }

    private int GetTotalXp()
    {
        return m_totalXp;
    }

    private int GetLevel()
    {
        return m_level;
    }

    private int GetLevelsGained()
    {
        // Example: a level of 5 after the battle and 4 before gives 1.
        return m_level - m_previousLevel;
    }

    /// <summary>
    /// Adds the five per-battle XP components; season and clan values are not included. Example:
    /// 1000 + 100 + 50 + 50 + 0 = 1200.
    /// </summary>
    private int GetTotalGainedXp()
    {
        int total = GetBattleXp();
        total += GetPartyXp();
        total += GetLeagueXp();
        total += GetPremiumXp();
        total += GetMasteryXp();
        return total;
    }

    private IEnumerator LoadStats(Action onSuccess, Action<ServiceBehaviour> onError)
    {
        string username = Authentication.User.Instance().Username;
        m_hasData = false;
        // The login and previous-battle requests come from the service context, while the other
        // two come from m_requestFactory.
        AuthenticateRequest2 loginRequest = ((IServiceRequestFactory)m_serviceContext).Create<AuthenticateRequest2>();
        loginRequest.Inject(username);
        TaskService<bool> loginTask = new TaskService<bool>(loginRequest);
        yield return loginTask;

        if (!loginTask.succeeded)
        {
            // Only a login failure is logged remotely. Parallel failures are checked in a fixed
            // order below, so only the first failing request reaches onError.
            LoggerUtilities.LogErrorRemotely(loginTask.behaviour.errorBody, Environment.StackTrace, new Dictionary<string, string>());
            onError(loginTask.behaviour);
            yield break;
        }

        m_hasData = loginTask.result;
        // A false login result ends with success and no data. The counters are not reset, so they
        // keep their previous values (zero on the first run).
        if (!m_hasData)
        {
            onSuccess();
            yield break;
        }

        PreviousBattleRequest battleRequest = ((IServiceRequestFactory)m_serviceContext).Create<PreviousBattleRequest>();
        BattleIdsServiceRequest battleIdsRequest = m_requestFactory.Create<BattleIdsServiceRequest>();
        LevelThresholdsRequest levelRequest = m_requestFactory.Create<LevelThresholdsRequest>();
        TaskService<GetNewPreviousBattleRequestData> battleTask = new TaskService<GetNewPreviousBattleRequestData>(battleRequest);
        TaskService<uint[]> battleIdsTask = new TaskService<uint[]>(battleIdsRequest);
        TaskService<IDictionary<uint, uint>> levelTask = new TaskService<IDictionary<uint, uint>>(levelRequest);
        battleRequest.Inject(username);
        ParallelTaskCollection parallelTasks = new ParallelTaskCollection();
        parallelTasks.Add(battleTask);
        parallelTasks.Add(battleIdsTask);
        parallelTasks.Add(levelTask);
        yield return parallelTasks;

        if (!battleTask.succeeded)
        {
            onError(battleTask.behaviour);
        }
        else if (!battleIdsTask.succeeded)
        {
            onError(battleIdsTask.behaviour);
        }
        else if (!levelTask.succeeded)
        {
            onError(levelTask.behaviour);
        }
        else
        {
            GetNewPreviousBattleRequestData battleData = battleTask.result;
            m_battleXp = battleData.xpAwardBase;
            m_clanRobits = battleData.robitsTotal;
            m_clanTotalXp = battleData.ClanTotalXP;
            m_clanAverageXp = battleData.averageSeasonXPForEveryone;
            m_partyXp = battleData.xpAwardPartyPart;
            m_masteryXp = battleData.xpAwardMasteryPart;
            m_leagueXp = battleData.xpAwardLeaguePart;
            m_premiumXp = battleData.xpAwardPremiumPart;
            m_seasonXp = battleData.newSeasonXP;
            m_brawlMultiplier = battleData.xpMultiplierForBrawl;
            // Total XP is the first element of the ID request's result, so an empty array throws.
            m_totalXp = (int)battleIdsTask.result[0];
            // Example: a total of 10500 with 1200 gained gives 9300 XP before the battle, which
            // sets m_previousLevel.
            int xpBeforeBrawl = m_totalXp - GetTotalGainedXp();
            m_level = CountLevels(levelTask.result, m_totalXp);
            m_previousLevel = CountLevels(levelTask.result, xpBeforeBrawl);
            onSuccess();
        }
    }

    /// <summary>
    /// Counts consecutive thresholds met, checking keys 1 through Count-1; every one of those keys
    /// must exist or the indexer throws. Example: with values {0, 0, 1000, 3000} under keys 0–3,
    /// 1500 XP meets keys 1 and 2 and stops at 3, giving level 2. An int compared with a uint is
    /// widened to long, so negative XP returns 0.
    /// </summary>
    private static int CountLevels(IDictionary<uint, uint> thresholds, int xp)
    {
        int level = 0;
        for (uint i = 1; i < thresholds.Count; i++)
        {
            if (xp < thresholds[i])
            {
                return level;
            }
            level++;
        }
        return level;
    }

    private static string FormatNumber(int value)
    {
        // The invariant culture keeps the output the same whatever the device's locale.
        return value.ToString(StringLookup.Lookup(1458707242), CultureInfo.InvariantCulture);
    }
}
