/// <summary>
/// Decodes a network packet made of one player id byte followed by a fixed-size PhysicsSnapshot2.
/// For a remote player that HitTracker knows, it pushes a one-part PhysicsSnapshot into that
/// player's ring buffer from the pool. The snapshot is kept only if its mass value exceeds the
/// value stored in the buffer's most recent slot, or if that slot holds a negative value.
/// </summary>
internal sealed class WeaponHitReceiver {
    [Svelto.IoC.Inject]
    public TargetLockTracker Hardware { private get; set; }
    [Svelto.IoC.Inject]
    public TargetRegistryService TargetLookup { private get; set; }
    [Svelto.IoC.Inject]
    public TargetIdIndex HitTracker { private get; set; }
    [Svelto.IoC.Inject]
    public PoolRegistry Pool { private get; set; }
    public void ProcessPacket(byte[] data) {
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(data)) {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream)) {
                // The player id is the first byte, so it ranges from 0 to 255.
                int playerId = reader.ReadByte();
                // Exactly GetSerializedSize() bytes follow the id byte.
                PhysicsSnapshot2 received = new PhysicsSnapshot2(reader.ReadBytes(PhysicsSnapshot2.GetSerializedSize()));
                RigidbodyState state = new RigidbodyState();
                state.AngularVelocity = received.velocity;
                // Local players and players without a HitTracker entry are ignored.
                if (!Hardware.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, playerId) && HitTracker.HasTarget(Simulation.Hardware.Weapons.TargetType.Player, playerId)) {
                    PhysicsSnapshot snapshot = new PhysicsSnapshot(1, state);
                    PhysicsSnapshot.RigidbodyState part = snapshot.parts[0];
                    part.worldCenterOfMass = received.bodyState.worldCenterOfMass;
                    part.rotation = received.bodyState.rotation;
                    part.angularVelocity = received.bodyState.angularVelocity;
                    snapshot.DefaultValue = received.mass;
                    int poolId = TargetLookup.GetTargetId(Simulation.Hardware.Weapons.TargetType.Player, playerId);
                    RingBuffer<PhysicsSnapshot> buffer = Pool.GetSpawnBucket(poolId);
                    int capacity = buffer.GetCapacity();
                    // The slot just before the write index, wrapping around: capacity 8 with write
                    // index 0 gives slot 7.
                    int lastIndex = (buffer.GetWriteIndex() - 1 + capacity) % capacity;
                    PhysicsSnapshot last = buffer.GetItem(lastIndex);
                    // Example: with a last value of 2, a received 3 is pushed and a received 2 is
                    // not. A last value of -1 accepts any value.
                    if (received.mass > last.DefaultValue || last.DefaultValue < 0f) {
                        buffer.Push(snapshot);
                    }
                }
            }
        }
    }
}
