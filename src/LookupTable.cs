/*
 * Holds a nested dictionary, keyed by int and then uint to uint, plus a float scale, both set in
 * the constructor. GetTable returns the stored dictionary instance itself, so changes made through
 * it are seen here. SetScale is public, so the scale can change after construction.
 */
using System.Collections.Generic;

internal sealed class LookupTable
{
	private Dictionary<int, Dictionary<uint, uint>> damageBuffs;

	private float m_friendlyBarDamageBuff;

	public LookupTable(Dictionary<int, Dictionary<uint, uint>> buffs, float friendlyBarDamageBuff)
	{
		this.setDamageBuffs(buffs);
		this.SetScale(friendlyBarDamageBuff);
	}

	public Dictionary<int, Dictionary<uint, uint>> GetTable()
	{
		return this.damageBuffs;
	}

	private void setDamageBuffs(Dictionary<int, Dictionary<uint, uint>> value)
	{
		this.damageBuffs = value;
	}

	public float GetScale()
	{
		return this.m_friendlyBarDamageBuff;
	}

	public void SetScale(float value)
	{
		this.m_friendlyBarDamageBuff = value;
	}
}
