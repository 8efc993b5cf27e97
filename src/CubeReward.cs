/// <summary>
/// Holds one cube reward, a type id, a count and a rarity, set once through private setters in the
/// constructor and read back through public getters.
/// </summary>
internal sealed class CubeReward {
	uint cubeTypeId;
	uint count;
	Loot.CubeRarity rarity;
	public CubeReward(uint cubeTypeId, uint count, Loot.CubeRarity rarity)
	{
		SetCubeTypeId(cubeTypeId);
		SetCount(count);
		SetRarity(rarity);
	}

	void SetCubeTypeId (uint value)
	{
		cubeTypeId = value;
	}

	public uint GetCubeTypeId ()
	{
		return cubeTypeId;
	}

	void SetCount (uint value)
	{
		count = value;
	}

	public uint GetCount ()
	{
		return count;
	}

	void SetRarity (Loot.CubeRarity value)
	{
		rarity = value;
	}

	public Loot.CubeRarity GetRarity ()
	{
		return rarity;
	}
}
