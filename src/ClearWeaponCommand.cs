/*
 * Removes a player, and every weapon that player owns, from the simulation's registries when
 * dispatched with an IntValueSerializer holding the player id. Inject stores the message and must
 * run before Execute, which hands its value to RemovePlayer. RemovePlayer announces the removal,
 * clears each weapon through RemoveWeapon, then drops the player from the remaining registries,
 * destroys a matching scene object and logs the id.
 */
using System;
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using Svelto.Command;
using Svelto.Command.Dispatcher;
using Svelto.IoC;
using UnityEngine;

internal sealed class ClearWeaponCommand : IDispatchableCommandWithDependency
{
    private IntValueSerializer _message;

    [InjectAttribute]
    public TargetRegistryService TargetRegistryProperty { private get; set; }

    [InjectAttribute]
    public IntCounterMap PlayerRegistryProperty { private get; set; }

    [InjectAttribute]
    public StringTable2 NameRegistry { private get; set; }

    [InjectAttribute]
    public TargetIdIndex ProjectileProperty { private get; set; }

    [InjectAttribute]
    public TargetRegistry EffectsProperty { private get; set; }

    [InjectAttribute]
    public AiTeamService ScoreProperty { private get; set; }

    [InjectAttribute]
    public RigidbodyRegistry SoundProperty { private get; set; }

    [InjectAttribute]
    public WeaponRaycastRegistry HudProperty { private get; set; }

    [InjectAttribute]
    public TargetLockTracker BuildingProperty { private get; set; }

    [InjectAttribute]
    public WeaponTargetMap ProjectileServiceProperty { private get; set; }

    [InjectAttribute]
    public EntityMap StatsProperty { private get; set; }

    [InjectAttribute]
    public PoolRegistry DispatcherProperty { private get; set; }

    [InjectAttribute]
    public PlayerEventHub LoggerProperty { private get; set; }

    [InjectAttribute]
    public SelectionTracker WorldProperty { private get; set; }

    public IDispatchableCommand Inject(object dependency)
    {
        // A dependency that is not an IntValueSerializer leaves the message null, and Execute then
        // throws a NullReferenceException.
        this._message = dependency as IntValueSerializer;
        return this;
    }

    public void Execute()
    {
        this.RemovePlayer(this._message.Value);
    }

    private void RemovePlayer(int playerId)
    {
        // The name is read before RemoveString below deletes it, because both the raised event and
        // the selection tracker unregistration need it.
        string playerName = this.NameRegistry.GetString(playerId);
        this.LoggerProperty.RaiseItemSelected(playerId, playerName);
        // The weapon ids are fetched before UnregisterOwner runs, while the target registry still
        // lists this owner.
        IList<int> weaponIds = this.TargetRegistryProperty.GetWeaponIds(TargetType.Player, playerId);
        for (int i = 0; i < weaponIds.Count; i++)
        {
            int weaponId = weaponIds[i];
            this.RemoveWeapon(weaponId);
        }

        this.TargetRegistryProperty.UnregisterOwner(TargetType.Player, playerId);
        this.DispatcherProperty.RemoveQueueBucket(playerId);
        this.WorldProperty.Unregister(playerId, playerName);
        this.BuildingProperty.RemoveTarget(TargetType.Player, playerId);
        this.ProjectileProperty.RemoveTarget(TargetType.Player, playerId);
        this.NameRegistry.RemoveString(playerId);
        this.PlayerRegistryProperty.RemoveEntry(playerId);
        this.StatsProperty.RemoveEntity(playerId);
        // The object name is a looked-up prefix followed by the player id, so player 7 matches
        // prefix plus "7"; if no such object exists, nothing is destroyed.
        GameObject localWeapon = GameObject.Find(StringLookup.Lookup(1458770945) + playerId);
        if (localWeapon != null)
        {
            UnityEngine.Object.Destroy(localWeapon);
        }

        Utility.Console.Log(StringLookup.Lookup(1458771063) + playerId);
    }

    /// <summary>
    /// Clears one weapon id from every weapon-level registry, each keyed under TargetType.Player,
    /// and drops its spawn bucket from the pool registry.
    /// </summary>
    private void RemoveWeapon(int weaponId)
    {
        this.ScoreProperty.RemoveTarget(TargetType.Player, weaponId);
        this.EffectsProperty.UnregisterArg(TargetType.Player, weaponId);
        this.EffectsProperty.UnregisterGe(TargetType.Player, weaponId);
        this.SoundProperty.Unregister(TargetType.Player, weaponId);
        this.ProjectileServiceProperty.Remove2(TargetType.Player, weaponId);
        this.HudProperty.Unregister(weaponId);
        this.DispatcherProperty.RemoveSpawnBucket(weaponId);
    }
}
