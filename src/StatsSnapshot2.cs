/*
 * Holds a stat snapshot: a rating, base and bonus stat tables keyed by InGameStatId, kill and
 * death counts, and four float measures. Values are fixed at construction through private setters
 * and exposed only through getters. Clone produces a copy whose two tables are new dictionaries,
 * so entry changes in one snapshot's tables do not reach the other's.
 */
using System.Collections.Generic;

sealed class StatsSnapshot2
{
    float _rating;
    Dictionary<InGameStatId, float> _baseStats;
    Dictionary<InGameStatId, float> _bonusStats;

    uint _kills;
    uint _deaths;

    float _damage;
    float _accuracy;
    float _speed;
    float _weight;

    /// <summary>
    /// The dictionaries are stored by reference and the getters return those same instances, so
    /// callers can change a snapshot's tables in place.
    /// </summary>
    public StatsSnapshot2(float rating, Dictionary<InGameStatId, float> baseStats, Dictionary<InGameStatId, float> bonusStats, uint kills, uint deaths, float damage, float accuracy, float speed, float weight)
    {
        _setRating(rating);
        _setBaseStats(baseStats);
        _setBonusStats(bonusStats);
        _setKills(kills);
        _setDeaths(deaths);
        _setDamage(damage);
        _setAccuracy(accuracy);
        _setSpeed(speed);
        _setWeight(weight);
    }

    public float GetRating()
    {
        return _rating;
    }

    private void _setRating(float rating)
    {
        _rating = rating;
    }

    public Dictionary<InGameStatId, float> GetBaseStats()
    {
        return _baseStats;
    }

    private void _setBaseStats(Dictionary<InGameStatId, float> baseStats)
    {
        _baseStats = baseStats;
    }

    public Dictionary<InGameStatId, float> GetBonusStats()
    {
        return _bonusStats;
    }

    private void _setBonusStats(Dictionary<InGameStatId, float> bonusStats)
    {
        _bonusStats = bonusStats;
    }

    public uint GetKills()
    {
        return _kills;
    }

    private void _setKills(uint kills)
    {
        _kills = kills;
    }

    public uint GetDeaths()
    {
        return _deaths;
    }

    private void _setDeaths(uint deaths)
    {
        _deaths = deaths;
    }

    public float GetDamage()
    {
        return _damage;
    }

    private void _setDamage(float damage)
    {
        _damage = damage;
    }

    public float GetAccuracy()
    {
        return _accuracy;
    }

    private void _setAccuracy(float accuracy)
    {
        _accuracy = accuracy;
    }

    public float GetSpeed()
    {
        return _speed;
    }

    private void _setSpeed(float speed)
    {
        _speed = speed;
    }

    public float GetWeight()
    {
        return _weight;
    }

    private void _setWeight(float weight)
    {
        _weight = weight;
    }

    public StatsSnapshot2 Clone()
    {
        float rating = GetRating();
        // The dictionary copy constructor duplicates every entry. It throws on a null table, so a
        // snapshot built with a null table cannot be cloned.
        Dictionary<InGameStatId, float> baseStats = new Dictionary<InGameStatId, float>(GetBaseStats());
        Dictionary<InGameStatId, float> bonusStats = new Dictionary<InGameStatId, float>(GetBonusStats());
        uint kills = GetKills();
        uint deaths = GetDeaths();
        float damage = GetDamage();
        float accuracy = GetAccuracy();
        float speed = GetSpeed();
        float weight = GetWeight();

        return new StatsSnapshot2(rating, baseStats, bonusStats, kills, deaths, damage, accuracy, speed, weight);
    }
}
