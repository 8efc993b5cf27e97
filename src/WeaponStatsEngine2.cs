using System;
using Svelto.ECS;
using Svelto.ECS.Internal;

internal sealed class WeaponStatsEngine2 : WeaponStatsLoader, INodesEngine, IQueryableNodeEngine, INodeEngine, IEngine
{
    private IEngineNodeDB _nodesDB;

    public IEngineNodeDB GetNodeDatabase()
    {
        return this._nodesDB;
    }

    public IEngineNodeDB nodesDB
    {
        set
        {
            this._nodesDB = value;
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(TurretNode)
        };
    }

    /// <summary>
    /// The item key must exist in weaponStats, otherwise the dictionary lookup throws. Removal does
    /// nothing, so stats are loaded once per turret.
    /// </summary>
    public void Add(INode node)
    {
        TurretNode turretNode = node as TurretNode;
        WeaponStatsData weaponStatsData = this.weaponStats[ItemKeys.ToItemKey(turretNode.position.itemDescriptor)];
        this.InitializeValues(turretNode, weaponStatsData);
    }

    public void Remove(INode node)
    {
    }

    /// <summary>
    /// Fills the inaccuracy, speed, range and damage data first, then mana and timings, then the
    /// smart-rotation cooldown values.
    /// </summary>
    private void InitializeValues(TurretNode node, WeaponStatsData weaponData)
    {
        ItemDescriptor itemDescriptor = node.position.itemDescriptor;
        this.InitializeInaccuracy(node, weaponData);
        HealthData2 manaData = node.weaponState;
        this.InitializeManaData(manaData, weaponData);
        IWeaponTiming ammoData = node.targetInfo;
        this.InitializeAmmoData(ammoData, weaponData, itemDescriptor);
        node.health.__nad1407bc61186c77ffdf913d(weaponData.smartRotationCooldown);
        node.health.__n8434f49adc1db81a3654dc34(weaponData.smartRotationExtraCooldownTime);
        node.health.__nb2efc53eca9641e4774caef4(weaponData.smartRotationMaxStacks);
    }

    private void InitializeInaccuracy(TurretNode node, WeaponStatsData weaponData)
    {
        ClanSettings inaccuracyData = node.effects;
        ProjectileSpeedComponent projectileSpeed = node.owner;
        IRangeSetting rangeSetting = node.animator;
        ShotStats damageProfileData = node.soundSource;
        this.LoadInaccuracyData(inaccuracyData, weaponData);
        this.LoadProjectileSpeed(projectileSpeed, weaponData);
        this.LoadProjectileRange(rangeSetting, weaponData);
        this.LoadDamageProfileData(damageProfileData, weaponData);
    }

    private void LoadInaccuracyData(ClanSettings inaccuracyData, WeaponStatsData weaponData)
    {
        inaccuracyData.__n0f4405dec2806e3b549a1829(weaponData.baseInaccuracy);
        inaccuracyData.__nd383d9f85d47cc7dc27edc4a(weaponData.baseAirIncaauracy);
        inaccuracyData.__n221e33c7be05a92e2d5db9ae(weaponData.movementInaccuracy);
        inaccuracyData.__n0fc0aaef079d99590e8f5d56(weaponData.movementMaxThresholdSpeed);
        inaccuracyData.__n97f668fbd4bad1d0a745b650(weaponData.gunRotationThresholdSlow);
        inaccuracyData.__n89108bc53a19e2031f5dde3e(weaponData.movementInaccuracyDecayTime);
        inaccuracyData.__n2fc8319024199c748aa26822(weaponData.slowRotationInaccuracyDecayTime);
        inaccuracyData.__n6fb07d924410fbfc940606d7(weaponData.quickRotationInaccuracyDecayTime);
        inaccuracyData.__n4363d82976bef7e41ab632a0(weaponData.movementInaccuracyRecoveryTime);
        inaccuracyData.__n6f255a41c6a101c231d7d6b9(weaponData.repeatFireInaccuracyTotalDegrees);
        inaccuracyData.__n3669c3ac4f3ea1146eb07bea(weaponData.repeatFireInaccuracyDecayTime);
        inaccuracyData.__n9f2c582dfdb3ea424b4bcc4c(weaponData.repeatFireInaccuracyRecoveryTime);
        inaccuracyData.__nc81ca3431e2f4e6cecd3a191(weaponData.fireInstantAccuracyDecayDegrees);
        inaccuracyData.__n60fce65f44b7bcc5928f8734(weaponData.accuracyNonRecoverTime);
        inaccuracyData.__n4ef7264e36aadcac6ac08466(weaponData.accuracyDecayTime);
    }

    private void LoadProjectileSpeed(ProjectileSpeedComponent projectileSpeed, WeaponStatsData weaponData)
    {
        projectileSpeed.speed = weaponData.projectileSpeed;
    }

    private void LoadProjectileRange(IRangeSetting rangeSetting, WeaponStatsData weaponData)
    {
        rangeSetting.maxRange = weaponData.projectileRange;
    }

    private void LoadDamageProfileData(ShotStats damageProfileData, WeaponStatsData weaponData)
    {
        damageProfileData.__nbc68e066d518b75d846224ff(weaponData.damageInflicted);
        damageProfileData.__n5d224cf14fce3019240f8bf6(weaponData.protoniumDamageScale);
        // A fixed 1 is passed here; it does not come from the stats data.
        damageProfileData.__nd2ba5715d73999f286a53490(1f);
    }

    private void InitializeManaData(HealthData2 manaData, WeaponStatsData weaponData)
    {
        manaData.__n2a4c7b77ef21f8d0621ac3b7(weaponData.manaCost);
    }

    /// <summary>
    /// timingsLoaded is dispatched last, so listeners see both timing values already set.
    /// </summary>
    private void InitializeAmmoData(IWeaponTiming ammoData, WeaponStatsData weaponData, ItemDescriptor itemDescriptor)
    {
        ammoData.delayBetweenShots = weaponData.cooldownBetweenShots;
        ammoData.groupFirePeriod = weaponData.groupFireScales;
        ammoData.timingsLoaded.Dispatch(ref itemDescriptor);
    }
}
