/*
 * Reads quality level entries from a name-keyed table and splits them by the sign of their level
 * into two lists.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;

sealed class QualityLevelSplitter
{
    public QualityLevelSplitter(Dictionary<string, Hashtable> levels)
    {
        this.positiveLevels = new List<AutoQualityChooser.QualityLevelData>();
        this.negativeLevels = new List<AutoQualityChooser.QualityLevelData>();
        foreach (KeyValuePair<string, Hashtable> keyValuePair in levels)
        {
            AutoQualityChooser.QualityLevelData qualityLevelData = default(AutoQualityChooser.QualityLevelData);
            Hashtable value = keyValuePair.Value;
            // The level must be stored as a boxed long, because unboxing a boxed int here throws.
            // Convert.ToSingle, by contrast, accepts any numeric type for the multiplier.
            qualityLevelData.level = (int)((long)value[StringLookup.Lookup(1458732137)]);
            qualityLevelData.levelMults = Convert.ToSingle(value[StringLookup.Lookup(1458732133)]);
            // Level 0 counts as positive, so levels -1, 0 and 2 go to the negative, positive and
            // positive lists. Each list keeps the dictionary's enumeration order.
            if (qualityLevelData.level >= 0)
            {
                this.positiveLevels.Add(qualityLevelData);
            }
            else
            {
                this.negativeLevels.Add(qualityLevelData);
            }
        }
    }

    public List<AutoQualityChooser.QualityLevelData> positiveLevels;

    public List<AutoQualityChooser.QualityLevelData> negativeLevels;
}
