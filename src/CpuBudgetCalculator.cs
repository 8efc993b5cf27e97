/*
 * Works out a robot's CPU total while letting cosmetic cubes use CPU for free up to the brawl
 * service's cosmetic capacity; both methods apply that same rule.
 */
using System.Collections.Generic;
using Svelto.IoC;

internal sealed class CpuBudgetCalculator
{
    public CpuBudgetCalculator()
    {
    }

    [Inject]
    CubeCatalog CubeTypes
    {
        get;
        set;
    }

    [Inject]
    BrawlService Brawl
    {
        get;
        set;
    }

    /// <summary>
    /// Sums cpuRating times count over every cube type, then subtracts cosmetic CPU up to the
    /// capacity. Example: a total of 1000 with 150 cosmetic and a capacity of 100 gives 900.
    /// Unknown cube IDs are logged and add nothing.
    /// </summary>
    internal uint CalculateExcessCpu(Dictionary<uint, uint> cubeCounts)
    {
        uint totalCpu = 0;
        uint cosmeticCpu = 0;

        Dictionary<uint, uint>.Enumerator enumerator = cubeCounts.GetEnumerator();
        while (enumerator.MoveNext())
        {
            CubeTypeID cubeTypeId = new CubeTypeID(enumerator.Current.Key);
            uint count = enumerator.Current.Value;
            CubeTypeData cubeTypeData = CubeTypes.GetCubeTypeData(cubeTypeId);

            if (cubeTypeData == null)
            {
                Utility.Console.LogWarning(StringLookup.Lookup(1458707731) + cubeTypeId.ID + StringLookup.Lookup(1458707726));
            }
            else
            {
                if (cubeTypeData.cubeData.itemType == ItemType.Cosmetic)
                {
                    cosmeticCpu += cubeTypeData.cubeData.cpuRating * count;
                }

                totalCpu += cubeTypeData.cubeData.cpuRating * count;
            }
        }

        uint cosmeticAllowance = cosmeticCpu > Brawl.CosmeticCapacity() ? Brawl.CosmeticCapacity() : cosmeticCpu;

        return totalCpu - cosmeticAllowance;
    }

    /// <summary>
    /// Applies the same allowance to totals the caller has already summed.
    /// </summary>
    internal uint CalculateRemainingCpu(uint totalCpu, uint cosmeticCpu)
    {
        uint cosmeticAllowance = cosmeticCpu > Brawl.CosmeticCapacity() ? Brawl.CosmeticCapacity() : cosmeticCpu;

        return totalCpu - cosmeticAllowance;
    }
}
