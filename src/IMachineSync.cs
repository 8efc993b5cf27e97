/*
 * Declares sync and ownership queries, a setter for a MothershipPropActivator, and three
 * add/remove listener pairs: one for three Vector3 values, one for block data and one for
 * removals.
 */
using System;
using UnityEngine;

interface IMachineSync
{
    bool IsSynced();
    ScreenResult GetSyncState();
    bool IsOwner();
    void SetOwner(bool isOwner);
    void SetPropActivator(Mothership.MothershipPropActivator activator);
    void AddPositionListener(Action<Vector3, Vector3, Vector3> listener);
    void RemovePositionListener(Action<Vector3, Vector3, Vector3> listener);
    /// <summary>
    /// Block listeners receive a Byte3, a uint and a byte; removal listeners receive the same first
    /// two without the byte.
    /// </summary>
    void AddBlockListener(Action<Byte3, uint, byte> listener);
    void RemoveBlockListener(Action<Byte3, uint, byte> listener);
    void AddRemovedListener(Action<Byte3, uint> listener);
    void RemoveRemovedListener(Action<Byte3, uint> listener);
}
