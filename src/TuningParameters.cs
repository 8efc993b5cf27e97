/// <summary>
/// Holds nine values that are supplied once to the constructor and exposed only through getters.
/// Every setter is private, so the members never change an instance after construction. The one
/// exception is the weights dictionary, which stays shared with whoever holds a reference to it.
/// </summary>
internal sealed class TuningParameters {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string title;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool visible;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private uint token;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int priority;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int depth;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private System.Collections.Generic.Dictionary<RosterStat, int> weights;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool locked;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int slot;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private int rank;
    /// <summary>
    /// Parameter order is title, visible, token, weights, priority, depth, slot, locked, rank,
    /// while the setters run in a different order. Because priority, depth and slot are adjacent
    /// ints, swapped arguments still compile and land in the wrong fields.
    /// </summary>
    public TuningParameters(string title, bool visible, uint token, System.Collections.Generic.Dictionary<RosterStat, int> weights, int priority, int depth, int slot, bool locked, int rank) {
        SetTitle(title);
        SetVisible(visible);
        SetToken(token);
        SetWeights(weights);
        SetPriority(priority);
        SetDepth(depth);
        SetLocked(locked);
        SetSlot(slot);
        SetRank(rank);
    }
    public string GetTitle() {
        return title;
    }
    private void SetTitle(string value) {
        title = value;
    }
    public bool GetVisible() {
        return visible;
    }
    private void SetVisible(bool value) {
        visible = value;
    }
    public uint GetToken() {
        return token;
    }
    private void SetToken(uint value) {
        token = value;
    }
    public int GetPriority() {
        return priority;
    }
    private void SetPriority(int value) {
        priority = value;
    }
    public int GetDepth() {
        return depth;
    }
    private void SetDepth(int value) {
        depth = value;
    }
    /// <summary>
    /// Returns the stored dictionary itself, not a copy, so edits made through it change this
    /// instance.
    /// </summary>
    public System.Collections.Generic.Dictionary<RosterStat, int> GetWeights() {
        return weights;
    }
    /// <summary>
    /// Keeps the caller's reference as it is. A null argument stays null, and GetWeights then
    /// returns null.
    /// </summary>
    private void SetWeights(System.Collections.Generic.Dictionary<RosterStat, int> value) {
        weights = value;
    }
    public bool GetLocked() {
        return locked;
    }
    private void SetLocked(bool value) {
        locked = value;
    }
    public int GetSlot() {
        return slot;
    }
    private void SetSlot(int value) {
        slot = value;
    }
    public int GetRank() {
        return rank;
    }
    private void SetRank(int value) {
        rank = value;
    }
}
