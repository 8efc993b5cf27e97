using System.Collections.Generic;

/// <summary>
/// A crate in the player's inventory: its id, its category and where it came from, whether it
/// opens its premium cubes to any player, the extra values its source gives it, and the cubes it
/// holds: the regular ones first, then the premium ones. A slot index runs over both lists.
/// </summary>
internal sealed class CrateDefinition
{
    /// <summary>
    /// One slot of the crate: the cube's type, count and rarity, and whether it is a premium cube.
    /// </summary>
    internal struct CubeSlotState
    {
        public uint acaj;
        public uint acal;
        public Loot.CubeRarity acak;
        public bool acai;
    }

    public readonly string abzw;
    public readonly Loot.CrateCategory abzx;
    public readonly Loot.CrateSource abzy;
    public readonly bool abzz;
    public readonly Dictionary<int, string> acaa;
    public readonly List<CubeReward> acab = new List<CubeReward>();
    public readonly List<CubeReward> acac = new List<CubeReward>();

    public CrateDefinition(string id, Loot.CrateCategory category, Loot.CrateSource source, bool premiumForAll, Dictionary<int, string> values)
    {
        abzw = id;
        abzx = category;
        abzy = source;
        abzz = premiumForAll;
        acaa = values;
    }

    /// <summary>
    /// Adds a cube to the premium list when isPremium is set, to the regular list otherwise.
    /// </summary>
    public void acae(uint cubeTypeId, uint count, Loot.CubeRarity rarity, bool isPremium)
    {
        (isPremium ? acac : acab).Add(new CubeReward(cubeTypeId, count, rarity));
    }

    /// <summary>
    /// Whether every player may have the crate's premium cubes.
    /// </summary>
    public bool acaf()
    {
        return abzz;
    }

    /// <summary>
    /// Fills the state of the slot; an index past both lists throws.
    /// </summary>
    public void acah(int slotIndex, ref CubeSlotState state)
    {
        state.acai = slotIndex >= acab.Count;
        CubeReward reward = state.acai ? acac[slotIndex - acab.Count] : acab[slotIndex];
        state.acaj = reward.GetCubeTypeId();
        state.acal = reward.GetCount();
        state.acak = reward.GetRarity();
    }

    public static string getShortCrateTypeName(Loot.CrateCategory category)
    {
        return category.ToString();
    }
}
