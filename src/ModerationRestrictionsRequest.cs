/*
 * Sends operation 16 with no parameters and turns the reply's int-to-int map into a uint-to-uint
 * map, which is stored in GlobalState.IdRemap. The request also acts as a task. ParseResponse
 * marks it done with progress 1 and runs the callbacks registered through OnComplete before
 * returning the map.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class ModerationRestrictionsRequest : ServiceRequestBase9<System.Collections.Generic.Dictionary<uint, uint>>, GetCriticalAssetsRequest, Svelto.Tasks.ITask, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.Dictionary<uint, uint>>, Svelto.Tasks.IAbstractTask {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isDoneFlag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float progress;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Action<bool> onComplete;
    public ModerationRestrictionsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458805391), 3) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() {
        return 16;
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        return new ExitGames.Client.Photon.OperationRequest() {
                Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = GetOperationCode()
 };
    }
    protected override System.Collections.Generic.Dictionary<uint, uint> ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        System.Collections.Generic.Dictionary<uint, uint> dictionary = new System.Collections.Generic.Dictionary<uint, uint>();
        // Parameter 16 of the reply must be a Dictionary<int, int>; a missing key throws
        // KeyNotFoundException and a value of another type throws InvalidCastException.
        System.Collections.Generic.Dictionary<int, int> dictionary2 = (System.Collections.Generic.Dictionary<int, int>)response.Parameters[16];
        foreach (System.Collections.Generic.KeyValuePair<int, int> pair in dictionary2) {
            // The int-to-uint cast keeps the bits, so -1 becomes 4294967295. Distinct ints stay
            // distinct, so Add never meets a duplicate key.
            dictionary.Add((uint)pair.Key, (uint)pair.Value);
        }
        // The global copy is a separate dictionary; the returned one is that same global instance,
        // so changes to it reach the shared state. It is set before completion is signalled, so a
        // completion handler that reads IdRemap sees the new value.
        GlobalState.IdRemap = new System.Collections.Generic.Dictionary<uint, uint>(dictionary);
        // Done and progress are set before the callbacks run, so each callback sees a finished
        // task.
        SetIsDone(true);
        SetProgress(1f);
        if (onComplete != null) {
            onComplete(true);
        }
        return GlobalState.IdRemap;
    }
    /// <summary>
    /// Returns this so calls can be chained.
    /// </summary>
    public Svelto.Tasks.IAbstractTask OnComplete(System.Action<bool> action) {
        AddOnComplete(action);
        return this;
    }
    public bool isDone {
        get {
            return isDoneFlag;
        }
    }
    private void SetIsDone(bool value) {
        isDoneFlag = value;
    }
    public float GetProgress() {
        return progress;
    }
    private void SetProgress(float value) {
        progress = value;
    }
    /// <summary>
    /// Lock-free append: it combines the current delegate with the new action and retries if
    /// another thread replaced onComplete in between, so a concurrent registration is not lost.
    /// </summary>
    private void AddOnComplete(System.Action<bool> action) {
        System.Action<bool> current = onComplete;
        System.Action<bool> previous;
        do {
            previous = current;
            current = System.Threading.Interlocked.CompareExchange<System.Action<bool>>(ref onComplete, (System.Action<bool>)System.Delegate.Combine(previous, action), current);
        } while (current != previous);
    }
    /// <summary>
    /// Uses the same retry loop as AddOnComplete, removing the action instead of combining it.
    /// </summary>
    private void RemoveOnComplete(System.Action<bool> action) {
        System.Action<bool> current = onComplete;
        System.Action<bool> previous;
        do {
            previous = current;
            current = System.Threading.Interlocked.CompareExchange<System.Action<bool>>(ref onComplete, (System.Action<bool>)System.Delegate.Remove(previous, action), current);
        } while (current != previous);
    }
}
