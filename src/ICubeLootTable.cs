/// <summary>
/// Looks up a Loot.CubeRarity for a CubeTypeID and reports whether a loot chance exists.
/// </summary>
interface ICubeLootTable
{
    Loot.CubeRarity GetCubeRarity(CubeTypeID cubeId);
    bool HasLootChance();
}
