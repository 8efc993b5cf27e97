/// <summary>
/// Copies per-machine input states from a serializer onto registered remote client input wrappers
/// and into each machine's queue bucket. Clients are kept in a list per machine id. RouteInputs
/// walks every state in the serializer and skips machines that are a local player target or have no
/// registered clients. For each remaining machine it pushes one queue item and then writes the same
/// values onto each of that machine's clients. The collaborators are supplied through injected
/// properties.
/// </summary>
internal sealed class MachineInputRouter {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private PoolRegistry machineStore;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetLockTracker targetFilter;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private TargetRegistryService inputSource;
    private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MachineInputWrapperRemoteClient>> clientsByMachine = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<MachineInputWrapperRemoteClient>>();
    public MachineInputRouter() {
    }
    [Svelto.IoC.InjectAttribute]
    public PoolRegistry MachineStore {
        protected get {
            return machineStore;
        }
        set {
            machineStore = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public TargetLockTracker TargetFilter {
        protected get {
            return targetFilter;
        }
        set {
            targetFilter = value;
        }
    }
    [Svelto.IoC.InjectAttribute]
    public TargetRegistryService InputSource {
        protected get {
            return inputSource;
        }
        set {
            inputSource = value;
        }
    }
    /// <summary>
    /// Creates the list on the first registration for an id. The same client can be added more than
    /// once and is then updated once for each entry.
    /// </summary>
    public void RegisterClient(int machineId, MachineInputWrapperRemoteClient client) {
        if (!clientsByMachine.ContainsKey(machineId)) {
            clientsByMachine[machineId] = new System.Collections.Generic.List<MachineInputWrapperRemoteClient>();
        }
        clientsByMachine[machineId].Add(client);
    }
    public void RouteInputs(EntityStateSerializer serializer) {
        foreach (System.Collections.Generic.KeyValuePair<int, EntityStateSerializer.FlagState> entry in serializer.states) {
            // A state is handled only when its id is not a local player target and has registered
            // clients, so ids without clients also get no queue item.
            if (!TargetFilter.IsLocalTarget(Simulation.Hardware.Weapons.TargetType.Player, entry.Key) && clientsByMachine.ContainsKey(entry.Key)) {
                EnqueueInput(entry.Key, entry.Value);
                foreach (MachineInputWrapperRemoteClient client in clientsByMachine[entry.Key]) {
                    client.horizontalAxis = entry.Value.horizontalAxis;
                    client.forwardAxis = entry.Value.verticalAxis;
                    client.moveUpwards = entry.Value.isEnabled;
                    client.moveDown = entry.Value.isVisible;
                    client.pulseAR = entry.Value.isHighlighted;
                    client.toggleLight = entry.Value.isLocked;
                    client.strafeLeft = entry.Value.isSelected;
                    client.strafeRight = entry.Value.isFocused;
                }
            }
        }
    }
    /// <summary>
    /// Does nothing when the store returns no bucket for the machine or the state is null.
    /// Otherwise it pushes one item per call, so each routed state adds one entry to that machine's
    /// ring buffer.
    /// </summary>
    private void EnqueueInput(int machineId, EntityStateSerializer.FlagState state) {
        RingBuffer<QueueBucketItem> bucket = MachineStore.GetQueueBucket(machineId);
        if (bucket != null && state != null) {
            QueueBucketItem item = new QueueBucketItem();
            item.ajwn(state.horizontalAxis);
            item.ajwo(state.verticalAxis);
            item.ajwp(state.isEnabled);
            item.ajwq(state.isVisible);
            item.pulseAR = state.isHighlighted;
            item.ajww(state.isLocked);
            item.ajwx(state.isSelected);
            item.ajwy(state.isFocused);
            bucket.Push(item);
        }
    }
}
