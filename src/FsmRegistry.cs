/// <summary>
/// Holds PlayMaker state machines together with their configs and sends each event or bool variable
/// to every one of them. Entries live in a list: AddFsm appends, RemoveFsm drops the first entry
/// with the same machine, and framework destruction sets the list to null.
/// </summary>
internal sealed class FsmRegistry : IFsmRegistry, Svelto.Context.IWaitForFrameworkDestruction {
    private Svelto.DataStructures.FasterList<FsmRegistry.FsmEntry> entries = new Svelto.DataStructures.FasterList<FsmRegistry.FsmEntry>();
    public FsmRegistry() {
    }
    void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() {
        entries = null;
    }
    public void AddFsm(PlayMakerFSM fsm, PlayMaker.PlayMakerFSMConfig config) {
        FsmRegistry.FsmEntry entry;
        entry = new FsmRegistry.FsmEntry();
        entry.fsm = fsm;
        entry.config = config;
        entries.Add(entry);
    }
    public void RemoveFsm(PlayMakerFSM fsm) {
        if (entries != null) {
            for (int i = 0; i < entries.Count; i++) {
                if (entries[i].fsm == fsm) {
                    // Removes at most one entry and does not keep the order of the list.
                    entries.UnorderedRemoveAt(i);
                    return;
                }
            }
        }
    }
    public void BroadcastEvent(InputEventKind kind, string eventName) {
        // Every machine gets the same name, made by joining the kind's enum name, a looked-up
        // string and eventName in that order.
        string fullName = FastConcatUtility.FastConcat(kind.ToString(), StringLookup.Lookup(1458731033), eventName);
        for (int i = 0; i < entries.Count; i++) {
            entries[i].fsm.SendEvent(fullName);
        }
    }
    public void SetFsmBool(string variableName, bool value) {
        for (int i = 0; i < entries.Count; i++) {
            entries[i].fsm.FsmVariables.GetFsmBool(variableName).Value = value;
        }
    }
    private struct FsmEntry {
        public PlayMakerFSM fsm;
        public PlayMaker.PlayMakerFSMConfig config;
    }
}
