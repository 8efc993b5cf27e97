/// <summary>
/// The stats of one weapon or module as the server lists them. The constructor takes them in the
/// order that the weapon stats request reads them; the two stats past the spin times are the nano
/// healer's priority time and the radar's effect duration; the values after them are read but no
/// engine uses them.
/// </summary>
internal sealed class WeaponStatsData
{
	/// <summary>
	/// This and four other stats (aeroflakProximityDamage, aeroflakBuffDamagePerStack,
	/// aeroflakBuffMaxStacks and smartRotationMaxStacks) are ints; every other scalar stat is a
	/// float.
	/// </summary>
	public readonly int damageInflicted;
	public readonly float protoniumDamageScale;
	public readonly float projectileSpeed;
	public readonly float projectileRange;
	public readonly float baseInaccuracy;
	/// <summary>
	/// The field keeps the exact spelling of the constructor parameter it is copied from.
	/// </summary>
	public readonly float baseAirIncaauracy;
	public readonly float movementInaccuracy;
	public readonly float movementMaxThresholdSpeed;
	public readonly float gunRotationThresholdSlow;
	public readonly float movementInaccuracyDecayTime;
	public readonly float slowRotationInaccuracyDecayTime;
	public readonly float quickRotationInaccuracyDecayTime;
	public readonly float movementInaccuracyRecoveryTime;
	public readonly float repeatFireInaccuracyTotalDegrees;
	public readonly float repeatFireInaccuracyDecayTime;
	public readonly float repeatFireInaccuracyRecoveryTime;
	public readonly float fireInstantAccuracyDecayDegrees;
	public readonly float accuracyNonRecoverTime;
	public readonly float accuracyDecayTime;
	public readonly float damageRadius;
	public readonly float plasmaTimeToFullDamage;
	public readonly float plasmaStartingRadiusScale;
	public readonly float cooldownBetweenShots;
	public readonly float manaCost;
	public readonly float moduleRange;
	public readonly float stunTime;
	public readonly float stunRadius;
	public readonly int aeroflakProximityDamage;
	public readonly float aeroflakDamageRadius;
	public readonly float aeroflakExplosionRadius;
	public readonly float aeroflakGroundClearance;
	public readonly int aeroflakBuffDamagePerStack;
	public readonly int aeroflakBuffMaxStacks;
	public readonly float aeroflakBuffTimeToExpire;
	public readonly float smartRotationCooldown;
	public readonly float smartRotationExtraCooldownTime;
	public readonly float countdownTime;
	public readonly int smartRotationMaxStacks;
	public readonly float shieldLifetime;
	public readonly float teleportTime;
	public readonly float cameraTime;
	/// <summary>
	/// The only reference-typed stat. The constructor keeps the caller's array itself, so readonly
	/// fixes only which array is held, and later writes to its elements show through this field. It
	/// is null if the caller passed null.
	/// </summary>
	public readonly float[] groupFireScales;
	public readonly float cameraDelay;
	public readonly float toInvisibleDuration;
	public readonly float toVisibleDuration;
	public readonly float maxRotationSpeed;
	public readonly float rotationAcceleration;
	public readonly float initialRotationSpeed;
	public readonly float lockTime;
	public readonly float fullLockReleaseTime;
	public readonly float changeLockTime;
	public readonly float spinUpTime;
	public readonly float spinDownTime;
	public readonly float spinInitialCooldown;
	/// <summary>
	/// Filled from the constructor's additionalStat12 rather than from a parameter of its own name.
	/// </summary>
	public readonly float nanoHealingPriorityTime;
	/// <summary>
	/// Filled from the constructor's additionalStat13.
	/// </summary>
	public readonly float effectDuration;

	/// <summary>
	/// Stats are taken by position, and neighbouring parameters mostly share a type. Passing two in
	/// the wrong order, for example projectileRange before projectileSpeed, compiles and silently
	/// stores wrong values. Eight extra floats, additionalStat12 to additionalStat19, follow
	/// spinInitialCooldown, and only the first two of them are kept.
	/// </summary>
	public WeaponStatsData(int damageInflicted, float protoniumDamageScale, float projectileSpeed, float projectileRange,
		float baseInaccuracy, float baseAirIncaauracy, float movementInaccuracy, float movementMaxThresholdSpeed,
		float gunRotationThresholdSlow, float movementInaccuracyDecayTime, float slowRotationInaccuracyDecayTime, float quickRotationInaccuracyDecayTime,
		float movementInaccuracyRecoveryTime, float repeatFireInaccuracyTotalDegrees, float repeatFireInaccuracyDecayTime, float repeatFireInaccuracyRecoveryTime,
		float fireInstantAccuracyDecayDegrees, float accuracyNonRecoverTime, float accuracyDecayTime, float damageRadius,
		float plasmaTimeToFullDamage, float plasmaStartingRadiusScale, float cooldownBetweenShots, float manaCost,
		float moduleRange, float stunTime, float stunRadius, int aeroflakProximityDamage,
		float aeroflakDamageRadius, float aeroflakExplosionRadius, float aeroflakGroundClearance, int aeroflakBuffDamagePerStack,
		int aeroflakBuffMaxStacks, float aeroflakBuffTimeToExpire, float smartRotationCooldown, float smartRotationExtraCooldownTime,
		float countdownTime, int smartRotationMaxStacks, float shieldLifetime, float teleportTime,
		float cameraTime, float[] groupFireScales, float cameraDelay, float toInvisibleDuration,
		float toVisibleDuration, float maxRotationSpeed, float rotationAcceleration, float initialRotationSpeed,
		float lockTime, float fullLockReleaseTime, float changeLockTime, float spinUpTime,
		float spinDownTime, float spinInitialCooldown, float additionalStat12, float additionalStat13,
		float additionalStat14, float additionalStat15, float additionalStat16, float additionalStat17,
		float additionalStat18, float additionalStat19)
	{
		// Each line copies one parameter into the readonly field of the same name, so nothing here
		// can change after construction except the elements of the shared array.
		this.damageInflicted = damageInflicted;
		this.protoniumDamageScale = protoniumDamageScale;
		this.projectileSpeed = projectileSpeed;
		this.projectileRange = projectileRange;
		this.baseInaccuracy = baseInaccuracy;
		this.baseAirIncaauracy = baseAirIncaauracy;
		this.movementInaccuracy = movementInaccuracy;
		this.movementMaxThresholdSpeed = movementMaxThresholdSpeed;
		this.gunRotationThresholdSlow = gunRotationThresholdSlow;
		this.movementInaccuracyDecayTime = movementInaccuracyDecayTime;
		this.slowRotationInaccuracyDecayTime = slowRotationInaccuracyDecayTime;
		this.quickRotationInaccuracyDecayTime = quickRotationInaccuracyDecayTime;
		this.movementInaccuracyRecoveryTime = movementInaccuracyRecoveryTime;
		this.repeatFireInaccuracyTotalDegrees = repeatFireInaccuracyTotalDegrees;
		this.repeatFireInaccuracyDecayTime = repeatFireInaccuracyDecayTime;
		this.repeatFireInaccuracyRecoveryTime = repeatFireInaccuracyRecoveryTime;
		this.fireInstantAccuracyDecayDegrees = fireInstantAccuracyDecayDegrees;
		this.accuracyNonRecoverTime = accuracyNonRecoverTime;
		this.accuracyDecayTime = accuracyDecayTime;
		this.damageRadius = damageRadius;
		this.plasmaTimeToFullDamage = plasmaTimeToFullDamage;
		this.plasmaStartingRadiusScale = plasmaStartingRadiusScale;
		this.cooldownBetweenShots = cooldownBetweenShots;
		this.manaCost = manaCost;
		this.moduleRange = moduleRange;
		this.stunTime = stunTime;
		this.stunRadius = stunRadius;
		// The aeroflak and smart rotation stacks and damage values stay ints from the parameter
		// list onward, with no conversion.
		this.aeroflakProximityDamage = aeroflakProximityDamage;
		this.aeroflakDamageRadius = aeroflakDamageRadius;
		this.aeroflakExplosionRadius = aeroflakExplosionRadius;
		this.aeroflakGroundClearance = aeroflakGroundClearance;
		this.aeroflakBuffDamagePerStack = aeroflakBuffDamagePerStack;
		this.aeroflakBuffMaxStacks = aeroflakBuffMaxStacks;
		this.aeroflakBuffTimeToExpire = aeroflakBuffTimeToExpire;
		this.smartRotationCooldown = smartRotationCooldown;
		this.smartRotationExtraCooldownTime = smartRotationExtraCooldownTime;
		this.countdownTime = countdownTime;
		this.smartRotationMaxStacks = smartRotationMaxStacks;
		this.shieldLifetime = shieldLifetime;
		this.teleportTime = teleportTime;
		this.cameraTime = cameraTime;
		// Assigns the caller's array reference; no copy of its elements is made.
		this.groupFireScales = groupFireScales;
		this.cameraDelay = cameraDelay;
		this.toInvisibleDuration = toInvisibleDuration;
		this.toVisibleDuration = toVisibleDuration;
		this.maxRotationSpeed = maxRotationSpeed;
		this.rotationAcceleration = rotationAcceleration;
		this.initialRotationSpeed = initialRotationSpeed;
		this.lockTime = lockTime;
		this.fullLockReleaseTime = fullLockReleaseTime;
		this.changeLockTime = changeLockTime;
		this.spinUpTime = spinUpTime;
		this.spinDownTime = spinDownTime;
		// This is the last stat whose field and parameter share a name; the two assignments below
		// match by position instead.
		this.spinInitialCooldown = spinInitialCooldown;
		this.nanoHealingPriorityTime = additionalStat12;
		// additionalStat14 to additionalStat19 are never assigned and are lost when the
		// constructor returns; keeping one would need its own field and an assignment here.
		this.effectDuration = additionalStat13;
	}
}
