/// <summary>
/// The damage profile of a weapon: a shot's damage is the base damage times the modifier, the
/// multiplier and the boost, and the spread says how it carries from cube to cube. The weapon stats
/// set the base damage, the multiplier and the boost; buffs set the boost in battle.
/// </summary>
internal interface ShotStats
{
	int BaseDamage();
	int DamageModifier();
	float DamageMultiplier();
	float DamageBoost();
	float DamageSpread();

	void SetBaseDamage(int baseDamage);
	void SetDamageMultiplier(float multiplier);
	void SetDamageBoost(float boost);
}
