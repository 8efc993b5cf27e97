/*
 * Turns a map from hex-string cube IDs to Photon hashtables into cube type definitions.
 * ParseCubeTypes walks each entry, converting the key with ParseCubeTypeId and the value with
 * ParseItemDefinition. Every definition field is optional and falls back to a default when its key
 * is absent.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal static class CubeTypeParser
{
    /// <summary>
    /// An empty map gives an empty result. Two keys that parse to the same ID make Add throw; for
    /// example, "a" and "0A" both give 10.
    /// </summary>
    public static Dictionary<CubeTypeID, ItemDefinition2> ParseCubeTypes(Dictionary<string, Hashtable> data)
    {
        Dictionary<CubeTypeID, ItemDefinition2> cubeTypes = new Dictionary<CubeTypeID, ItemDefinition2>();

        foreach (KeyValuePair<string, Hashtable> entry in data)
        {
            CubeTypeID cubeId = ParseCubeTypeId(entry.Key);
            ItemDefinition2 definition = ParseItemDefinition(entry.Value);

            cubeTypes.Add(cubeId, definition);
        }

        return cubeTypes;
    }

    public static CubeTypeID ParseCubeTypeId(string id)
    {
        // The text is read as base 16, so "1F" gives 31. Non-hex text throws FormatException, and
        // a value too large for uint throws OverflowException.
        return (CubeTypeID)Convert.ToUInt32(id, 16);
    }

    static ItemDefinition2 ParseItemDefinition(Hashtable data)
    {
        uint cpuRating = 0u;
        if (data.ContainsKey(StringLookup.Lookup(1458805962)))
            cpuRating = Convert.ToUInt32(data[StringLookup.Lookup(1458805962)]);

        int health = 0;
        if (data.ContainsKey(StringLookup.Lookup(1458805818)))
            health = Convert.ToInt32(data[StringLookup.Lookup(1458805818)]);

        float healthBoost = 0f;
        if (data.ContainsKey(StringLookup.Lookup(1458805801)))
            healthBoost = (float)Convert.ToDouble(data[StringLookup.Lookup(1458805801)]);

        uint variantOf = 0u;
        if (data.ContainsKey(StringLookup.Lookup(1458805787)))
        {
            string variantText = data[StringLookup.Lookup(1458805787)].ToString();
            variantOf = Convert.ToUInt32(variantText, 16);
        }

        bool isIndestructible = false;
        if (data.ContainsKey(StringLookup.Lookup(1458805769)))
            isIndestructible = Convert.ToBoolean(data[StringLookup.Lookup(1458805769)]);

        // Visibility defaults to Mothership. The four comparisons run in order and a later match
        // overrides an earlier one; text that matches none of them keeps the default.
        BuildVisibility visibility = BuildVisibility.Mothership;
        if (data.ContainsKey(StringLookup.Lookup(1458805873)))
        {
            string visibilityText = data[StringLookup.Lookup(1458805873)].ToString();

            if (visibilityText.CompareTo(StringLookup.Lookup(1458805863)) == 0)
                visibility = BuildVisibility.Mothership;
            if (visibilityText.CompareTo(StringLookup.Lookup(1458702882)) == 0)
                visibility = BuildVisibility.Tutorial;
            if (visibilityText.CompareTo(StringLookup.Lookup(1458805846)) == 0)
                visibility = BuildVisibility.All;
            if (visibilityText.CompareTo(StringLookup.Lookup(1458805824)) == 0)
                visibility = BuildVisibility.None;
        }

        bool isLegacy = false;
        if (data.ContainsKey(StringLookup.Lookup(1458806717)))
            isLegacy = Convert.ToBoolean(data[StringLookup.Lookup(1458806717)]);

        uint categoryValue = 0u;
        if (data.ContainsKey(StringLookup.Lookup(1458806690)))
            categoryValue = Convert.ToUInt32(data[StringLookup.Lookup(1458806690)]);
        // The number is cast straight to the enum, so a value with no named member is kept as that
        // number; the same holds for size below.
        ItemCategory category = (ItemCategory)categoryValue;

        // The default of 63 has the low six bits all set and applies only when the key is absent.
        uint placementFaces = 63u;
        if (data.ContainsKey(StringLookup.Lookup(1458806679)))
            placementFaces = Convert.ToUInt32(data[StringLookup.Lookup(1458806679)]);

        bool isUnique = false;
        if (data.ContainsKey(StringLookup.Lookup(1458806778)))
            isUnique = Convert.ToBoolean(data[StringLookup.Lookup(1458806778)]);

        SpecialCubesKind specialKind = SpecialCubesKind.None;
        // The first key maps true to LeagueBadge and false to None. The second key, when present,
        // sets RobitsInCrate whatever its value, overriding the first.
        if (data.ContainsKey(StringLookup.Lookup(1458806755)))
            specialKind = Convert.ToBoolean(data[StringLookup.Lookup(1458806755)]) ? SpecialCubesKind.LeagueBadge : SpecialCubesKind.None;
        if (data.ContainsKey(StringLookup.Lookup(1458806728)))
            specialKind = SpecialCubesKind.RobitsInCrate;

        int sortOrder = 0;
        if (data.ContainsKey(StringLookup.Lookup(1458806586)))
            sortOrder = Convert.ToInt32(data[StringLookup.Lookup(1458806586)]);

        Dictionary<string, object> stats = null;
        if (data.ContainsKey(StringLookup.Lookup(1458806562)))
            stats = data[StringLookup.Lookup(1458806562)] as Dictionary<string, object>;

        string spriteName = string.Empty;
        // A non-string value makes the as-cast give null, replacing the empty default.
        if (data.ContainsKey(StringLookup.Lookup(1458806551)))
            spriteName = data[StringLookup.Lookup(1458806551)] as string;

        uint sizeValue = 0u;
        if (data.ContainsKey(StringLookup.Lookup(1458806649)))
            sizeValue = Convert.ToUInt32(data[StringLookup.Lookup(1458806649)]);
        ItemSize size = (ItemSize)sizeValue;

        ItemType itemType = ItemType.NotAFunctionalItem;
        if (data.ContainsKey(StringLookup.Lookup(1458806646)))
            itemType = (ItemType)Enum.Parse(typeof(ItemType), (string)data[StringLookup.Lookup(1458806646)]);

        return new ItemDefinition2(cpuRating, health, healthBoost, category, placementFaces, isUnique, stats, spriteName,
                                   specialKind, size, sortOrder, isLegacy, variantOf, visibility, isIndestructible, itemType);
    }
}
