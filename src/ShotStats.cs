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

	void __nbc68e066d518b75d846224ff(int baseDamage);
	void __n5d224cf14fce3019240f8bf6(float multiplier);
	void __nd2ba5715d73999f286a53490(float boost);
}
