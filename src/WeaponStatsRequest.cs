/*
 * Requests a table of weapon stats over Photon and turns the response into a map from item key to
 * WeaponStatsData. Execute either answers at once from the shared GlobalState.WeaponStats or hands
 * over to the base request. When the response arrives, ParseResponse parses parameter 57, stores
 * the map globally, and marks the task done. Done is the only shown code that sets isDone and
 * progress and raises the completion event, so the cached and the network paths both end there.
 * ParseWeaponStats walks a category-then-size nesting of hashtables, and ParseWeaponStatsData
 * reads each optional stat with its own default.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;

/// <summary>
/// Fetches the weapon stats table from the master server once and serves later requests from
/// GlobalState.WeaponStats until ClearCache drops it.
/// </summary>
internal sealed class WeaponStatsRequest : ServiceRequestBase9<IDictionary<int, WeaponStatsData>>, IStatsRequest, IServiceRequest,
    IAnswerOnComplete<IDictionary<int, WeaponStatsData>>, ITask, IAbstractTask
{
    /// <summary>
    /// Starts false and only Done sets it, to true; ClearCache does not reset it.
    /// </summary>
    public bool isDone
    {
        get;
        private set;
    }
    
    /// <summary>
    /// Holds 0 until Done sets it to 1; no step in between is reported, so GetProgress returns only
    /// those two values.
    /// </summary>
    float completionPercentage
    {
        get;
        set;
    }

    /// <summary>
    /// Handlers added through OnComplete. Done invokes all of them with true each time it runs, and
    /// a handler added after Done has run is not called for that earlier completion.
    /// </summary>
    event Action<bool> _onComplete;
    
    /// <summary>
    /// Passes two looked-up strings and ServerRealm.MASTER to the base request.
    /// </summary>
    public WeaponStatsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458811746), ServerRealm.MASTER)
    {
    }

    public float GetProgress()
    {
        return completionPercentage;
    }

    /// <summary>
    /// Returns this so calls can be chained; subscribing does not start the request.
    /// </summary>
    public IAbstractTask OnComplete(Action<bool> action)
    {
        _onComplete += action;
        return this;
    }

    /// <summary>
    /// Returns a fixed code that CreateOperationRequest copies into the request, so changing it
    /// here changes what is sent.
    /// </summary>
    protected override byte GetOperationCode()
    {
        return 47;
    }
    
    /// <summary>
    /// The request carries the operation code and an empty parameter dictionary.
    /// </summary>
    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object>()
        };
    }
    
    /// <summary>
    /// When the global cache holds a table, the answer is delivered synchronously from it and no
    /// request is built. Otherwise the base class takes over, and the parsed result comes through
    /// ParseResponse.
    /// </summary>
    public override void Execute()
    {
        if (GlobalState.WeaponStats != null)
        {
            // Either the answer object or its succeed callback may be absent. In that case the
            // cached table is not delivered, but Done still runs, so anything waiting on the task
            // finishes.
            if (base.GetAnswer() != null && base.GetAnswer().succeed != null)
            {
                // Callers get a ReadOnlyDictionary built from the shared cached map rather than
                // the Dictionary itself, the same type ParseResponse returns.
                base.GetAnswer().succeed(new ReadOnlyDictionary<int, WeaponStatsData>(GlobalState.WeaponStats));
            }
            // Done runs on this path too, so OnComplete handlers and isDone behave the same
            // whether the stats came from the cache or the server.
            Done();
        }
        else
        {
            base.Execute();
        }
    }
    
    /// <summary>
    /// Throws KeyNotFoundException if parameter 57 is missing, or InvalidCastException if it is not
    /// a Dictionary&lt;string, Hashtable&gt;. Any exception from ParseWeaponStats also propagates.
    /// In those cases the cache is left unchanged and Done is not called.
    /// </summary>
    protected override IDictionary<int, WeaponStatsData> ParseResponse(OperationResponse response)
    {
        Dictionary<int, WeaponStatsData> weaponStatsMap = ParseWeaponStats((Dictionary<string, Hashtable>)response.Parameters[57]);
        // Storing the map globally makes every later Execute, on any instance, answer from it
        // until ClearCache sets it back to null.
        GlobalState.WeaponStats = weaponStatsMap;

        // Done, and so every OnComplete handler, runs before this method returns the result to the
        // base class.
        Done();

        // The caller gets a read-only view type, while GlobalState keeps the mutable Dictionary
        // that later cached answers are built from.
        return new ReadOnlyDictionary<int, WeaponStatsData>(weaponStatsMap);
    }
    
    /// <summary>
    /// Marks the task finished and raises _onComplete with true; no shown path reports false.
    /// </summary>
    void Done()
    {
        isDone = true;
        completionPercentage = 1f;

        // The event is null until OnComplete has added a handler, so the check avoids invoking an
        // empty event.
        if (_onComplete != null)
        {
            _onComplete(true);
        }
    }

    /// <summary>
    /// Clears the shared table for all instances, so the next Execute on any instance goes through
    /// base.Execute again.
    /// </summary>
    public void ClearCache()
    {
        GlobalState.WeaponStats = null;
    }

    /// <summary>
    /// Input is nested by category name, then by size name, and each leaf is a hashtable of stats.
    /// Every leaf becomes one entry keyed by ItemKeys.ToItemKey(category, size). An empty outer
    /// dictionary gives an empty map, and a null one throws when enumerated.
    /// </summary>
    internal static Dictionary<int, WeaponStatsData> ParseWeaponStats(Dictionary<string, Hashtable> weaponStats)
    {
        Dictionary<int, WeaponStatsData> weaponStatsMap = new Dictionary<int, WeaponStatsData>();
        foreach (KeyValuePair<string, Hashtable> itemDataPair in weaponStats)
        {
            // Enum.Parse here is case-sensitive and throws ArgumentException for a name not in
            // ItemCategory, which aborts the whole parse. A numeric string is also accepted and
            // cast, even if no member has that value.
            ItemCategory category = (ItemCategory)Enum.Parse(typeof(ItemCategory), itemDataPair.Key);
            Hashtable weaponDict = itemDataPair.Value;
            foreach (System.Collections.DictionaryEntry weaponDataPair in weaponDict)
            {
                // The size key must be a string, else InvalidCastException, and must name an
                // ItemSize member under the same Enum.Parse rules as the category.
                ItemSize size = (ItemSize)Enum.Parse(typeof(ItemSize), (string)weaponDataPair.Key);
                // Each size entry's value must itself be a Hashtable; anything else throws
                // InvalidCastException.
                Hashtable weaponData = (Hashtable)weaponDataPair.Value;
                WeaponStatsData stats = ParseWeaponStatsData(weaponData);
                // Add throws ArgumentException if two category and size pairs map to the same item
                // key, so the parse fails rather than keeping either entry.
                weaponStatsMap.Add(ItemKeys.ToItemKey(category, size), stats);
            }
        }
        
        return weaponStatsMap;
    }
    
    /// <summary>
    /// Every stat key is optional, and a missing key leaves that stat's default. The default is 0
    /// for most stats, 1 for minDamage, moveSpeed, penetrationLevel and recoilChaos, and an empty
    /// array for recoilPattern. Each present key's lookup string is computed twice, once for
    /// ContainsKey and once for the read, and this repeats for every leaf.
    /// </summary>
    static WeaponStatsData ParseWeaponStatsData(Hashtable stats)
    {
        int damageCap = 0;
        if (stats.ContainsKey(StringLookup.Lookup(1458811712)))
        {
            // Convert.ToInt32 accepts any boxed numeric type and rounds fractions to the nearest
            // even integer, so 2.5 becomes 2 and 3.5 becomes 4. A null value gives 0, and a value
            // that cannot be converted throws.
            damageCap = Convert.ToInt32(stats[StringLookup.Lookup(1458811712)]);
        }

        float maxChargedProgress = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811574)))
        {
            // Read as double and narrowed to float, so a server value of 0.1 becomes the nearest
            // float, about 0.1000000015. For a boxed double, the Convert.ToSingle calls further
            // down give the same float. A null value gives 0.
            maxChargedProgress = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811574)]);
        }
        
        float minZoomMultiplier = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811539)))
        {
            minZoomMultiplier = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811539)]);
        }

        float minIdleSpreadMultiplier = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811641)))
        {
            minIdleSpreadMultiplier = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811641)]);
        }

        float minMovingSpreadMultiplier = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811631)))
        {
            minMovingSpreadMultiplier = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811631)]);
        }

        float spreadRatePerShot = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811602)))
        {
            spreadRatePerShot = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811602)]);
        }

        float spreadRatePerSecond = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811450)))
        {
            spreadRatePerSecond = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811450)]);
        }

        float projectileSpeed = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811429)))
        {
            projectileSpeed = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811429)]);
        }

        float weaponMobilityMultiplier = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811397)))
        {
            weaponMobilityMultiplier = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811397)]);
        }

        float spreadRecoilImpactMultiplier = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811493)))
        {
            spreadRecoilImpactMultiplier = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811493)]);
        }

        float reloadTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811458)))
        {
            reloadTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811458)]);
        }

        float magazineReloadTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812324)))
        {
            magazineReloadTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812324)]);
        }

        float shotReloadTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812410)))
        {
            shotReloadTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812410)]);
        }

        float actionInterruptDelay = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812371)))
        {
            actionInterruptDelay = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812371)]);
        }

        float triggerReengageDelay = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812214)))
        {
            triggerReengageDelay = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812214)]);
        }

        float reloadIdleDelay = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812175)))
        {
            reloadIdleDelay = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812175)]);
        }

        float weaponChangeTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812259)))
        {
            weaponChangeTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812259)]);
        }

        float enterAimTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812088)))
        {
            enterAimTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812088)]);
        }

        float exitAimTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812062)))
        {
            exitAimTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812062)]);
        }

        float throwTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812157)))
        {
            throwTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812157)]);
        }

        float buildTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812133)))
        {
            buildTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812133)]);
        }

        float detonateTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812118)))
        {
            detonateTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812118)]);
        }

        float detonatorDeployTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811957)))
        {
            detonatorDeployTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811957)]);
        }

        float additionalStat1 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811925)))
        {
            additionalStat1 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811925)]);
        }

        float additionalStat2 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458811907)))
        {
            additionalStat2 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458811907)]);
        }

        float additionalStat3 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812017)))
        {
            additionalStat3 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812017)]);
        }

        float additionalStat4 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812003)))
        {
            additionalStat4 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812003)]);
        }

        int magazineSize = 0;
        // Integer like damageCap, so a fractional value is rounded to even: 30.5 gives a magazine
        // size of 30.
        if (stats.ContainsKey(StringLookup.Lookup(1458811988)))
        {
            magazineSize = Convert.ToInt32(stats[StringLookup.Lookup(1458811988)]);
        }

        float critRating = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812850)))
        {
            critRating = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812850)]);
        }

        float speedRating = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812831)))
        {
            speedRating = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812831)]);
        }

        float maxRange = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812925)))
        {
            maxRange = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812925)]);
        }

        // Unlike damageCap and maxDamage, minDamage defaults to 1. A leaf with neither damage key
        // therefore yields minDamage 1 and maxDamage 0.
        int minDamage = 1;
        if (stats.ContainsKey(StringLookup.Lookup(1458812891)))
        {
            minDamage = Convert.ToInt32(stats[StringLookup.Lookup(1458812891)]);
        }
        
        int maxDamage = 0;
        if (stats.ContainsKey(StringLookup.Lookup(1458812871)))
        {
            maxDamage = Convert.ToInt32(stats[StringLookup.Lookup(1458812871)]);
        }

        float maxChargeTime = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812710)))
        {
            maxChargeTime = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812710)]);
        }

        float additionalStat5 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812679)))
        {
            additionalStat5 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812679)]);
        }

        // Defaults to 1, not 0, when the key is absent; read with Convert.ToSingle instead of
        // through double.
        float moveSpeed = 1f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812768)))
        {
            moveSpeed = Convert.ToSingle(stats[StringLookup.Lookup(1458812768)]);
        }

        float rateOfFire = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812748)))
        {
            rateOfFire = Convert.ToSingle(stats[StringLookup.Lookup(1458812748)]);
        }
        
        // Defaults to 1 when absent, and is rounded to even like the other integer stats.
        int penetrationLevel = 1;
        if (stats.ContainsKey(StringLookup.Lookup(1458812579)))
        {
            penetrationLevel = Convert.ToInt32(stats[StringLookup.Lookup(1458812579)]);
        }

        float recoilUpSoft = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812558)))
        {
            recoilUpSoft = Convert.ToSingle(stats[StringLookup.Lookup(1458812558)]);
        }

        float recoilSideHard = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812657)))
        {
            recoilSideHard = Convert.ToSingle(stats[StringLookup.Lookup(1458812657)]);
        }

        // Defaults to 1 when absent, unlike the two recoil values before it.
        float recoilChaos = 1f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812642)))
        {
            recoilChaos = Convert.ToSingle(stats[StringLookup.Lookup(1458812642)]);
        }

        float[] recoilPattern;
        if (stats.ContainsKey(StringLookup.Lookup(1458812620)))
        {
            // The value must already be a float[]. A double[] or object[] throws
            // InvalidCastException instead of being converted, and the same array reference is
            // kept. A null value passes the cast and leaves recoilPattern null.
            recoilPattern = (float[])stats[StringLookup.Lookup(1458812620)];
        }
        else
        {
            // The absent case gets a zero-length array, so code reading the pattern sees length 0
            // rather than null.
            recoilPattern = new float[0];
        }

        // The spread acceleration and decay values below default to 0, so a leaf without them
        // carries no spread change from these stats.
        float spreadAcceleration = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812466)))
        {
            spreadAcceleration = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812466)]);
        }

        float spreadDecayStillPerSecond = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812451)))
        {
            spreadDecayStillPerSecond = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812451)]);
        }

        float spreadDecayTrigger = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812432)))
        {
            spreadDecayTrigger = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812432)]);
        }

        float spreadDecayWalk = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812422)))
        {
            spreadDecayWalk = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812422)]);
        }

        float spreadDecayFall = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812525)))
        {
            spreadDecayFall = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812525)]);
        }

        float spreadDecayAir = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458812498)))
        {
            spreadDecayAir = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458812498)]);
        }

        // additionalStat6 through additionalStat19 follow the same optional, zero-default rule.
        // From additionalStat16 on they are read with Convert.ToSingle instead of through double.
        float additionalStat6 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813375)))
        {
            additionalStat6 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813375)]);
        }

        float additionalStat7 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813336)))
        {
            additionalStat7 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813336)]);
        }

        float additionalStat8 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813318)))
        {
            additionalStat8 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813318)]);
        }

        float additionalStat9 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813416)))
        {
            additionalStat9 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813416)]);
        }

        float additionalStat10 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813407)))
        {
            additionalStat10 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813407)]);
        }

        float additionalStat11 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813376)))
        {
            additionalStat11 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813376)]);
        }

        float additionalStat12 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813235)))
        {
            additionalStat12 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813235)]);
        }

        float additionalStat13 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813221)))
        {
            additionalStat13 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813221)]);
        }

        float additionalStat14 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813194)))
        {
            additionalStat14 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813194)]);
        }

        float additionalStat15 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813300)))
        {
            additionalStat15 = (float)Convert.ToDouble(stats[StringLookup.Lookup(1458813300)]);
        }

        float additionalStat16 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813276)))
        {
            additionalStat16 = Convert.ToSingle(stats[StringLookup.Lookup(1458813276)]);
        }

        float additionalStat17 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813248)))
        {
            additionalStat17 = Convert.ToSingle(stats[StringLookup.Lookup(1458813248)]);
        }

        float additionalStat18 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813105)))
        {
            additionalStat18 = Convert.ToSingle(stats[StringLookup.Lookup(1458813105)]);
        }

        float additionalStat19 = 0f;
        if (stats.ContainsKey(StringLookup.Lookup(1458813088)))
        {
            additionalStat19 = Convert.ToSingle(stats[StringLookup.Lookup(1458813088)]);
        }

        // Arguments are positional, so this order must match the WeaponStatsData constructor.
        // maxDamage is passed before minDamage, the reverse of the order they are read above.
        return new WeaponStatsData(damageCap, maxChargedProgress, minZoomMultiplier, minIdleSpreadMultiplier,
            minMovingSpreadMultiplier, spreadRatePerShot, spreadRatePerSecond, projectileSpeed, weaponMobilityMultiplier,
            spreadRecoilImpactMultiplier, reloadTime, magazineReloadTime, shotReloadTime, actionInterruptDelay,
            triggerReengageDelay, reloadIdleDelay, weaponChangeTime, enterAimTime, exitAimTime, throwTime, buildTime,
            detonateTime, detonatorDeployTime, additionalStat1, additionalStat2, additionalStat3, additionalStat4,
            magazineSize, critRating, speedRating, maxRange, maxDamage, minDamage, maxChargeTime, additionalStat5,
            moveSpeed, rateOfFire, penetrationLevel, recoilUpSoft, recoilSideHard, recoilChaos, recoilPattern,
            spreadAcceleration, spreadDecayStillPerSecond, spreadDecayTrigger, spreadDecayWalk, spreadDecayFall,
            spreadDecayAir, additionalStat6, additionalStat7, additionalStat8, additionalStat9, additionalStat10,
            additionalStat11, additionalStat12, additionalStat13, additionalStat14, additionalStat15, additionalStat16,
            additionalStat17, additionalStat18, additionalStat19);
    }
}
