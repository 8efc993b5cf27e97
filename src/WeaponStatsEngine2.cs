/*
 * Fills each turret node's components from the weapon stats table when the node is added. Add
 * finds the stats by the item key of the node's descriptor, then InitializeValues copies
 * inaccuracy, projectile speed and range, damage, mana cost, shot timing and smart-rotation values
 * into the node's parts. Removal does nothing, and the engine names TurretNode as its only
 * accepted node type.
 */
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

    public void Add(INode node)
    {
        TurretNode turretNode = node as TurretNode;
        // The entry is keyed by the item key derived from the turret's item descriptor, so turrets
        // with the same key get the same values.
        WeaponStatsData weaponStatsData = this.weaponStats[ItemKeys.ToItemKey(turretNode.position.itemDescriptor)];
        this.InitializeValues(turretNode, weaponStatsData);
    }

    public void Remove(INode node)
    {
    }

    private void InitializeValues(TurretNode node, WeaponStatsData weaponData)
    {
        ItemDescriptor itemDescriptor = node.position.itemDescriptor;
        this.InitializeInaccuracy(node, weaponData);
        HealthData2 manaData = node.weaponState;
        this.InitializeManaData(manaData, weaponData);
        IWeaponTiming ammoData = node.targetInfo;
        this.InitializeAmmoData(ammoData, weaponData, itemDescriptor);
        // The health part receives the smart-rotation cooldown, extra cooldown time and max stacks
        // through its progress, elapsed and step setters.
        node.health.SetProgress(weaponData.smartRotationCooldown);
        node.health.SetElapsed(weaponData.smartRotationExtraCooldownTime);
        node.health.SetStep(weaponData.smartRotationMaxStacks);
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
        // Fifteen stats go into the effects part, one per setter, and only these lines fix which
        // stat goes to which setter, since the names do not match.
        inaccuracyData.SetStiffness(weaponData.baseInaccuracy);
        inaccuracyData.SetDamping(weaponData.baseAirIncaauracy);
        inaccuracyData.SetMass(weaponData.movementInaccuracy);
        inaccuracyData.SetFriction(weaponData.movementMaxThresholdSpeed);
        inaccuracyData.SetElasticity(weaponData.gunRotationThresholdSlow);
        inaccuracyData.SetGravity(weaponData.movementInaccuracyDecayTime);
        inaccuracyData.SetDrag(weaponData.slowRotationInaccuracyDecayTime);
        inaccuracyData.SetLift(weaponData.quickRotationInaccuracyDecayTime);
        inaccuracyData.SetSpin(weaponData.movementInaccuracyRecoveryTime);
        inaccuracyData.SetTorque(weaponData.repeatFireInaccuracyTotalDegrees);
        inaccuracyData.SetInertia(weaponData.repeatFireInaccuracyDecayTime);
        inaccuracyData.SetGrip(weaponData.repeatFireInaccuracyRecoveryTime);
        inaccuracyData.SetBounce(weaponData.fireInstantAccuracyDecayDegrees);
        inaccuracyData.SetSpeed(weaponData.accuracyNonRecoverTime);
        inaccuracyData.SetRange(weaponData.accuracyDecayTime);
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
        damageProfileData.SetBaseDamage(weaponData.damageInflicted);
        damageProfileData.SetDamageMultiplier(weaponData.protoniumDamageScale);
        // The boost is set to 1 here, whatever the stats hold.
        damageProfileData.SetDamageBoost(1f);
    }

    private void InitializeManaData(HealthData2 manaData, WeaponStatsData weaponData)
    {
        manaData.SetValue(weaponData.manaCost);
    }

    private void InitializeAmmoData(IWeaponTiming ammoData, WeaponStatsData weaponData, ItemDescriptor itemDescriptor)
    {
        ammoData.delayBetweenShots = weaponData.cooldownBetweenShots;
        ammoData.groupFirePeriod = weaponData.groupFireScales;
        // timingsLoaded is dispatched after both timing values are set, so its listeners find the
        // delay and the group fire period already in place.
        ammoData.timingsLoaded.Dispatch(ref itemDescriptor);
    }
}
