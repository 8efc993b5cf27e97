/// <summary>
/// The area damage of a weapon's shots: the stats engine sets it from the weapon's stats, and a
/// projectile that hits reads the radius it damages.
/// </summary>
internal interface DamageProfile
{
	void infiniteDamageOverTimeMaX(float radius);

	void infiniteDamageMaxRadius(float radius);

	void InfiniteDamageTimeRatio(float startingRadiusScale);

	void infiniteDamageTimeToFullDamage(float seconds);

	float GetDamageRadius();
}
