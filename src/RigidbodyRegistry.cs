/*
 * Maps each target type and integer ID to a Rigidbody, using one inner dictionary per target type.
 */
using System.Collections.Generic;
using Simulation.Hardware.Weapons;
using UnityEngine;

internal sealed class RigidbodyRegistry
{
    public void Register(TargetType targetType, int id, Rigidbody rigidbody)
    {
        // The inner dictionary is created on first use. Registering an existing ID replaces its
        // Rigidbody.
        if (!this.registry.ContainsKey(targetType))
        {
            this.registry[targetType] = new Dictionary<int, Rigidbody>();
        }
        this.registry[targetType][id] = rigidbody;
    }

    public void Unregister(TargetType targetType, int id)
    {
        // Throws KeyNotFoundException if this target type was never registered. Removing an
        // unknown ID under a known type does nothing.
        this.registry[targetType].Remove(id);
    }

    public Rigidbody Get(TargetType targetType, int id)
    {
        // The dictionary indexers throw if either the type or the ID is missing.
        return this.registry[targetType][id];
    }

    public int FindId(TargetType targetType, Rigidbody rigidbody)
    {
        // This is a linear scan of one type's entries. It returns -1 when nothing matches and
        // throws if the type was never registered.
        foreach (KeyValuePair<int, Rigidbody> keyValuePair in this.registry[targetType])
        {
            if (keyValuePair.Value == rigidbody)
            {
                return keyValuePair.Key;
            }
        }
        return -1;
    }

    private Dictionary<TargetType, Dictionary<int, Rigidbody>> registry = new Dictionary<TargetType, Dictionary<int, Rigidbody>>(default(TargetTypeComparer));
}
