/*
 * Turns a ship level and a chevron flag into a stun level, and maps a stun level to display text
 * through localized string lookups.
 */
using System;
using Simulation;
using Simulation.Hardware.Weapons;
using RCNetwork.Events;

internal static class EmpStunUtility
{
    static uint maxLevel = 5;
    static uint chevronBonus = 1;

    public static uint CalculateStunLevel(bool hasChevron, uint level)
    {
        // Levels above 5 count as 5. Levels 0 and 1 yield 1, higher levels yield the level itself,
        // and a chevron adds 1. E.g. level 7 with a chevron gives 5 + 1 = 6, so results range from
        // 1 to 6.
        level = Math.Min(level, maxLevel); 
        int tierCount = 1;
        int shipLevel = 2 <= level ? (int)(level - 1) : 0;
        int sum = tierCount + shipLevel;
        uint chevronAmount = hasChevron ? chevronBonus : 0;
        return (uint)sum + chevronAmount;
    }

    internal static string GetLocalizedStunText(uint level)
    {
        switch (level)
        {
            // Levels 0 and 1 return the lookup result directly, while higher levels pass it
            // through the string table; level 5 and above share the default text.
            case 0:
            case 1:
                return StringLookup.Lookup(1458744015);
            case 2:
                return StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458730516));
            case 3:
                return StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458730503));
            case 4:
                return StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458730601));
            default:
                return StringTableBase<StringTable>.Instance.GetString(StringLookup.Lookup(1458730588));
        }
    }
}
