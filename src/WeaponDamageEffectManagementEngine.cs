/*
 * Updates the color of damaged machine parts. After injection it subscribes to hit-confirmed and
 * unit/enemy damage events and sets two global shader keywords. Each damage path resolves a voxel
 * grid. For every non-batchable cube in the list, it then sets the part's MachinePartColorUpdater
 * health to current over max health, capped at 0.8 once below full. Subscriptions are removed on
 * framework destruction.
 */
using System;
using UnityEngine;
using Svelto.IoC;
using Simulation;
using Simulation.Hardware.Weapons;
using Svelto.Context;
using Svelto.DataStructures;

sealed class WeaponDamageEffectManagementEngine : IInitialize, IWaitForFrameworkDestruction
{
    #region Constructor
    public WeaponDamageEffectManagementEngine()
    {

    }
    #endregion

    #region Injection
    [Inject]
    internal HitRegistrar          MachinePartEvents { private get; set; }

    [Inject]
    internal TargetRegistryService MachinePartLookup { private get; set; }

    [Inject]
    internal TargetEventHub        ShaderKeywordEvents { private get; set; }

    [Inject]
    internal WeaponTargetMap       ViewLookup { private get; set; }

    void IInitialize.OnDependenciesInjected()
    {
        MachinePartEvents.AddHitConfirmed(OnHitConfirmed);
        ShaderKeywordEvents.AddUnitAction(HandleDamageChanged);
        ShaderKeywordEvents.AddEnemyAction(HandleDamageChanged);
        InitShaders();
    }

    private void InitShaders()
    {
        // Shader keywords are global, so this affects every shader. One keyword is turned off and
        // the other turned on.
        Shader.DisableKeyword(StringLookup.Lookup(1458719305));
        Shader.EnableKeyword(StringLookup.Lookup(1458719323));
    }
    #endregion

    #region Private
    /// <summary>
    /// This overload matches the unit and enemy event signature. It drops detailType and passes
    /// type and team on as id and owner.
    /// </summary>
    void HandleDamageChanged(int type, int team, FasterList<CubeEntity> damagedMachines, TargetType detailType)
    {
        HandleDamageChanged(type, team, damagedMachines);
    }

    void HandleDamageChanged(int id, int owner, FasterList<CubeEntity> damagedMachines)
    {
        // Only owner is used to find the grid: it is mapped to a player target id whose voxel grid
        // is looked up.
        int outpOwner = MachinePartLookup.GetTargetId(TargetType.Player, owner);
        IVoxelGrid outpostExt = ViewLookup.Get(TargetType.Player, outpOwner);
        HandleDamageChanged(outpostExt, damagedMachines);
    }

    void HandleDamageChanged(IVoxelGrid outpostExtension, FasterList<CubeEntity> damagedMachines)
    {
        for (int i = 0, count = damagedMachines.Count; i < count; i++)
        {
            var item = damagedMachines[i];
            // Batchable cubes are skipped and keep their current color.
            if (item.GetCubeData().isBatchable == false)
            {
                GameObject    perfab     = outpostExtension.GetVoxelObject(item.gridPosition);
                // The float casts avoid integer division: 90/100 would give 0. Example: 90 of 100
                // gives 0.9, capped to 0.8; 100 of 100 stays 1.0; 0 gives 0.
                float health     = ((float)item.currentHealth / (float)item.GetMaxHealth());
                if (health < 1.0f)
                {
                    health = Math.Min(health, 0.8f);
                }
                perfab.GetComponent<MachinePartColorUpdater>().SetHealth(health);
            }
        }
    }

    void OnHitConfirmed(TargetingContext context)
    {
        // A confirmed hit reports its owner and its ignoredHits list as the damaged cubes.
        HandleDamageChanged(context.owner, context.ignoredHits);
    }

    public void OnFrameworkDestroyed()
    {
        MachinePartEvents.RemoveHitConfirmed(OnHitConfirmed);
        ShaderKeywordEvents.RemoveUnitAction(HandleDamageChanged);
        ShaderKeywordEvents.RemoveEnemyAction(HandleDamageChanged);
    }
    #endregion
}
