/*
 * Holds the numbers a weapon's stats engines load, plus the prefabs its shots spawn, behind
 * accessor pairs over plain fields. Damage is kept as a base integer with a multiplier and a
 * boost, while the modifier and spread are fixed at 1 and 0. The cooldown and cost fields sit
 * behind the generic GetSettingValue and GetValue pairs. Sixteen further floats share one array.
 * Every prefab getter returns either projectile or effect. Of the infinite-damage setters, only
 * the maximum radius is kept.
 */
using Svelto.ECS.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Weapons
{
    /// <summary>
    /// Implementor of a weapon's stats as the stats engines load them (damage, timing, range,
    /// speed, energy cost, inaccuracy and the radius its shots damage), and of the prefabs it
    /// shoots: its projectile, the same for its own and the enemies' shots, and one effect for each
    /// of its hits.
    /// </summary>
    internal sealed class WeaponStatsImplementor : MonoBehaviour, ShotStats, IWeaponTiming, IRangeSetting, IFloatSetting, HealthData2, ProjectileSpeedComponent, HealthComponent,
        ClanSettings, ModelFactory, InventoryComponent, InventoryData3, OwnershipData, StatusComponent, VisualComponent, InputData, MovementData, VisibilityData, DamageProfile
    {
        /// <summary>
        /// Every prefab getter below returns one of these two fields, so each returns null until
        /// the field is assigned.
        /// </summary>
        public GameObject projectile, effect;

        int baseDamage;
        /// <summary>
        /// multiplier and boost start at 1, so a weapon whose loader never sets them keeps a factor
        /// of one. cost and cooldown start at 0.
        /// </summary>
        float multiplier = 1f, boost = 1f, cost, cooldown;
        Dispatcher<IWeaponTiming, ItemDescriptor> loaded;
        /// <summary>
        /// Sixteen slots, one per get/set pair, from Stiffness at 0 to Weight at 15. The array is
        /// allocated once, and its reference never changes.
        /// </summary>
        readonly float[] inaccuracy = new float[16];

        public int BaseDamage() { return baseDamage; }
        /// <summary>
        /// Fixed at 1, with no setter.
        /// </summary>
        public int DamageModifier() { return 1; }
        public float DamageMultiplier() { return multiplier; }
        public float DamageBoost() { return boost; }
        public float DamageSpread() { return 0f; }
        public void SetBaseDamage(int value) { baseDamage = value; }
        public void SetDamageMultiplier(float value) { multiplier = value; }
        public void SetDamageBoost(float value) { boost = value; }
        public float delayBetweenShots { get; set; }
        public float[] groupFirePeriod { get; set; }
        /// <summary>
        /// Created on first read with this object as owner, then kept, so all engines share one
        /// dispatcher.
        /// </summary>
        public Dispatcher<IWeaponTiming, ItemDescriptor> timingsLoaded { get { return loaded ?? (loaded = new Dispatcher<IWeaponTiming, ItemDescriptor>(this)); } }
        public float maxRange { get; set; }
        /// <summary>
        /// The cooldown field is read and written only through this generic pair.
        /// </summary>
        public float GetSettingValue() { return cooldown; }
        public void SetSettingValue(float value) { cooldown = value; }
        /// <summary>
        /// The cost field is read and written only through GetValue and SetValue.
        /// </summary>
        public float GetValue() { return cost; }
        public void SetValue(float value) { cost = value; }
        public float speed { get; set; }
        /// <summary>
        /// Looks up IItemHolder on the same GameObject on every call, so the weapon must carry one
        /// or the dereference throws.
        /// </summary>
        public ItemCategory GetItemCategory() { return GetComponent<IItemHolder>().itemDescriptor.itemCategory; }
        /// <summary>
        /// Follows the transform's current forward axis rather than a stored value.
        /// </summary>
        public Vector3 direction { get { return transform.forward; } }
        public float GetForceMagnitude() { return 0f; }
        public float GetStiffness() { return inaccuracy[0]; }
        public void SetStiffness(float value) { inaccuracy[0] = value; }
        public float GetDamping() { return inaccuracy[1]; }
        public void SetDamping(float value) { inaccuracy[1] = value; }
        public float GetMass() { return inaccuracy[2]; }
        public void SetMass(float value) { inaccuracy[2] = value; }
        public float GetFriction() { return inaccuracy[3]; }
        public void SetFriction(float value) { inaccuracy[3] = value; }
        public float GetElasticity() { return inaccuracy[4]; }
        public void SetElasticity(float value) { inaccuracy[4] = value; }
        public float GetGravity() { return inaccuracy[5]; }
        public void SetGravity(float value) { inaccuracy[5] = value; }
        public float GetDrag() { return inaccuracy[6]; }
        public void SetDrag(float value) { inaccuracy[6] = value; }
        public float GetLift() { return inaccuracy[7]; }
        public void SetLift(float value) { inaccuracy[7] = value; }
        public float GetSpin() { return inaccuracy[8]; }
        public void SetSpin(float value) { inaccuracy[8] = value; }
        public float GetTorque() { return inaccuracy[9]; }
        public void SetTorque(float value) { inaccuracy[9] = value; }
        public float GetInertia() { return inaccuracy[10]; }
        public void SetInertia(float value) { inaccuracy[10] = value; }
        public float GetGrip() { return inaccuracy[11]; }
        public void SetGrip(float value) { inaccuracy[11] = value; }
        public float GetBounce() { return inaccuracy[12]; }
        public void SetBounce(float value) { inaccuracy[12] = value; }
        public float GetSpeed() { return inaccuracy[13]; }
        public void SetSpeed(float value) { inaccuracy[13] = value; }
        public float GetRange() { return inaccuracy[14]; }
        public void SetRange(float value) { inaccuracy[14] = value; }
        public float GetWeight() { return inaccuracy[15]; }
        public void SetWeight(float value) { inaccuracy[15] = value; }
        /// <summary>
        /// Enemy and friendly projectile getters return the same projectile field.
        /// </summary>
        public GameObject GetEnemyProjectilePrefab() { return projectile; }
        public GameObject GetFriendlyProjectilePrefab() { return projectile; }
        /// <summary>
        /// From here on, every effect getter returns the same effect object, whatever side or hit
        /// kind its name gives.
        /// </summary>
        public GameObject GetPrefab() { return effect; }
        public GameObject GetEnemyPrefab() { return effect; }
        public GameObject GetLocalPrefab() { return effect; }
        public GameObject GetRemotePrefab() { return effect; }
        /// <summary>
        /// Audio event, event name and label getters all return empty strings.
        /// </summary>
        public string GetAudioEvent() { return string.Empty; }
        public GameObject prefab_E { get { return effect; } }
        public string GetEventName() { return string.Empty; }
        public string audioEventHitMe { get { return string.Empty; } }
        public string audioEventEnemyHitOther { get { return string.Empty; } }
        public GameObject GetHitPrefab() { return effect; }
        public GameObject GetExplosionPrefab() { return effect; }
        public GameObject GetTargetObject() { return effect; }
        public string GetTargetLabel() { return string.Empty; }
        public GameObject GetFirstObject() { return effect; }
        public GameObject GetSecondObject() { return effect; }
        public GameObject GetPrimaryObject() { return effect; }
        public GameObject GetSecondaryObject() { return effect; }
        float radius;
        public void infiniteDamageOverTimeMaX(float value) { }
        /// <summary>
        /// Only this infinite-damage value is stored. GetDamageRadius returns it and reads 0 until
        /// it is set.
        /// </summary>
        public void infiniteDamageMaxRadius(float value) { radius = value; }
        public void InfiniteDamageTimeRatio(float value) { }
        public void infiniteDamageTimeToFullDamage(float value) { }
        public float GetDamageRadius() { return radius; }
    }
}
