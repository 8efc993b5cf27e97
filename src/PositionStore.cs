/*
 * Keeps the last position set for each integer id.
 */
using System.Collections.Generic;
using UnityEngine;


internal sealed class PositionStore
{
    private Dictionary<int, Vector3> positions = new Dictionary<int, Vector3>();

    /// <summary>
    /// Overwrites any earlier position for the same id.
    /// </summary>
    public void SetPosition(int id, Vector3 position)
    {
        this.positions[id] = position;
    }

    /// <summary>
    /// Throws KeyNotFoundException for an id that was never set.
    /// </summary>
    public Vector3 GetPosition(int id)
    {
        return this.positions[id];
    }
}
