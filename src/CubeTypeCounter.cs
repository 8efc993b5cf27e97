/*
 * Tallies cubes per cube type, ignoring chassis and cosmetic cubes. CountCubeTypes builds a fresh
 * tally for one target and registers it in the weapon target table. AddCounts and RemoveCounts
 * adjust an existing tally as cubes come and go. IsSingleCubeType reports whether at most one type
 * still has a positive count.
 */
using System.Collections.Generic;
using Mothership;
using Simulation.Hardware.Weapons;
using Svelto.DataStructures;

internal sealed class CubeTypeCounter
{
    public void CountCubeTypes(int id, TargetType targetType, FasterList<CubeEntity> cubes, WeaponTargetTable targetTable, TargetRegistryService targetRegistry)
    {
        CubeTypeCounts counts = new CubeTypeCounts();
        for (int i = 0; i < cubes.Count; i++)
        {
            CubeEntity cube = cubes[i];
            if (!this.IsCountedCategory(cube.GetCubeData().category))
            {
                continue;
            }

            CubeTypeID cubeType = cube.GetCubeData().cubeType;
            if (!counts.Counts.ContainsKey(cubeType))
            {
                counts.Counts[cubeType] = 0;
            }

            // Example: counted cubes A, A, B, A give A=3 and B=1; a chassis cube in the list
            // changes nothing.
            counts.Counts[cubeType]++;
        }

        targetTable.Register(targetType, id, counts);
    }

    public void RemoveCounts(FasterList<CubeEntity> cubes, CubeTypeCounts counts)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            CubeEntity cube = cubes[i];
            if (!this.IsCountedCategory(cube.GetCubeData().category))
            {
                continue;
            }

            // The dictionary is indexed directly, so every removed cube's type must already be in
            // the tally, or a KeyNotFoundException is thrown; a count reaches zero rather than
            // vanishing.
            counts.Counts[cube.GetCubeData().cubeType] = counts.Counts[cube.GetCubeData().cubeType] - 1;
        }
    }

    public void AddCounts(FasterList<CubeEntity> cubes, CubeTypeCounts counts)
    {
        for (int i = 0; i < cubes.Count; i++)
        {
            CubeEntity cube = cubes[i];
            if (!this.IsCountedCategory(cube.GetCubeData().category))
            {
                continue;
            }

            // Like CountCubeTypes, a cube type that was never counted starts at zero.
            int current;
            counts.Counts.TryGetValue(cube.GetCubeData().cubeType, out current);
            counts.Counts[cube.GetCubeData().cubeType] = current + 1;
        }
    }

    public bool IsSingleCubeType(CubeTypeCounts counts)
    {
        // Returns false once more than one cube type has a positive count, so this is true
        // for zero cubes or any number of cubes of a single type.
        int total = 0;
        foreach (KeyValuePair<CubeTypeID, int> entry in counts.Counts)
        {
            // Types left at zero stay as keys but are skipped here, so A=0 and B=2 still count as
            // a single type.
            if (entry.Value > 0)
            {
                total++;
            }
            if (total > 1)
            {
                return false;
            }
        }

        return true;
    }

    private bool IsCountedCategory(CubeCategory category)
    {
        return category != CubeCategory.Chassis && category != CubeCategory.Cosmetic;
    }

    /// <summary>
    /// Per-type cube tally; a key stays in the dictionary after its count drops to zero.
    /// </summary>
    internal sealed class CubeTypeCounts
    {
        public Dictionary<CubeTypeID, int> Counts = new Dictionary<CubeTypeID, int>();
    }
}
