/*
 * Groups a loot cube's id, rarity and name; the constructor fills all three fields.
 */
using Loot;

internal struct LootCubeData
{
    public string cubeName;
    public uint cubeId;
    public CubeRarity rarity;

    public LootCubeData(uint cubeId, CubeRarity rarity, string cubeName)
    {
        this.cubeId = cubeId;
        this.rarity = rarity;
        this.cubeName = cubeName;
    }
}
