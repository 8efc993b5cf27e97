/*
 * Spawns a projectile whenever a tracked slot record's spawn source reports a position change. Add
 * subscribes OnFired and stores the record by its ID, and Remove undoes both steps. OnFired finds
 * the record for the id it receives, spawns through the injected ProjectileSpawner2, then
 * dispatches the id on both of the owner's int dispatchers.
 */
using Svelto.ECS;
using Svelto.ECS.Internal;
using Svelto.IoC;
using System;
using System.Collections.Generic;
using UnityEngine;


internal sealed class ShieldImpactEngine : INodesEngine, INodeEngine, IEngine
{
    [Inject]
    internal ProjectileSpawner2 Settings
    {
        get
        {
            return this.projectileSpawner;
        }
        private set
        {
            this.projectileSpawner = value;
        }
    }

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(SlotRecord2)
        };
    }

    public void Add(INode node)
    {
        SlotRecord2 slotRecord = node as SlotRecord2;
        slotRecord.Spawn.PositionChanged().subscribers += this.OnFired;
        // Dictionary.Add throws on a duplicate key, so an ID can be added again only after Remove.
        this.records.Add(slotRecord.ID, slotRecord);
    }

    public void Remove(INode node)
    {
        SlotRecord2 slotRecord = node as SlotRecord2;
        slotRecord.Spawn.PositionChanged().subscribers -= this.OnFired;
        this.records.Remove(slotRecord.ID);
    }

    private void OnFired(FireSource source, int id)
    {
        SlotRecord2 slotRecord;
        // Ids with no stored record, for example after Remove, are ignored.
        if (!this.records.TryGetValue(id, out slotRecord))
        {
            return;
        }
        Vector3 position = WeaponAimUtility.GetTransformPosition(slotRecord.Lights);
        // velocity holds the value of source.GetPosition(); both vectors are passed by ref to
        // SpawnProjectile.
        Vector3 velocity = source.GetPosition();
        this.Settings.SpawnProjectile(slotRecord, ref position, ref velocity);
        slotRecord.Owner.GetFirstIntDispatcher().Dispatch(ref id);
        slotRecord.Owner.GetSecondIntDispatcher().Dispatch(ref id);
    }

    private ProjectileSpawner2 projectileSpawner;

    private Dictionary<int, SlotRecord2> records = new Dictionary<int, SlotRecord2>();
}
