/*
 * Maps integer ids to snapshot ring buffers; Register throws on a duplicate id, Get throws for an
 * unknown one, and Unregister ignores unknown ids.
 */
using System.Collections.Generic;

sealed class HandlerRegistry
{
    Dictionary<int, RingBuffer<PhysicsSnapshot>> _buffers = new Dictionary<int, RingBuffer<PhysicsSnapshot>>();

    public void Register(int id, RingBuffer<PhysicsSnapshot> buffer)
    {
        _buffers.Add(id, buffer);
    }

    public void Unregister(int id)
    {
        _buffers.Remove(id);
    }

    public RingBuffer<PhysicsSnapshot> Get(int id)
    {
        return _buffers[id];
    }
}
