/// <summary>
/// Collects the players seen near an owner in batches and reports changes when a batch is flushed.
/// AddTarget sorts each player by group into an enemy target list or a friendly count, and Flush
/// compares these with the previous batch to raise OnFirstTarget or OnNoTargets, then hands the
/// targets to OnBatchComplete and starts a new batch. OnFirstTarget and OnNoTargets have no default
/// handler, so they must be assigned before Flush raises them.
/// </summary>
internal sealed class TargetTracker {
    private TargetLockTracker lockTracker;
    private int ownerId;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private UnityEngine.Vector3 origin;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float radius;
    private System.Collections.Generic.List<int> targets = new System.Collections.Generic.List<int>();
    private int previousTargetCount;
    private int friendlyCount;
    private int previousFriendlyCount;
    /// <summary>
    /// Starts as an empty delegate, so Flush can invoke it with no handler attached.
    /// </summary>
    public System.Action<int, System.Collections.Generic.List<int>, float> OnBatchComplete = delegate {
    };
    public System.Action<int> OnFirstTarget;
    public System.Action<int> OnNoTargets;
    public TargetTracker(TargetLockTracker tracker, int owner, UnityEngine.Vector3 position, float range) {
        lockTracker = tracker;
        ownerId = owner;
        SetOrigin(position);
        SetRadius(range);
    }
    public UnityEngine.Vector3 GetOrigin() {
        return origin;
    }
    private void SetOrigin(UnityEngine.Vector3 position) {
        origin = position;
    }
    public float GetRadius() {
        return radius;
    }
    private void SetRadius(float range) {
        radius = range;
    }
    private int TargetCount() {
        return targets.Count;
    }
    public void AddTarget(int targetId) {
        // ownerId is compared with the group id, so any player whose group differs from it counts
        // as a target.
        int group = lockTracker.GetTargetGroup(Simulation.Hardware.Weapons.TargetType.Player, targetId);
        if (IsOtherGroup(group)) {
            targets.Add(targetId);
        } else {
            ++friendlyCount;
        }
    }
    public void Flush(float deltaSec) {
        // Enemies appearing with no friendlies, or friendlies leaving while enemies remain, report
        // a first target; the reverse pair reports none. For example, 0 targets last batch and 2
        // now with 0 friendlies raises OnFirstTarget.
        if (GainedTargets() && !HasFriendlies() || LostFriendlies() && HasTargets()) {
            OnFirstTarget.Invoke(ownerId);
        } else if (LostTargets() && !HasFriendlies() || GainedFriendlies() && HasTargets()) {
            OnNoTargets.Invoke(ownerId);
        }
        // The batch is passed on unless both friendlies and targets are present; the same list is
        // cleared right after, so handlers must copy it to keep it.
        if (!HasFriendlies() || !HasTargets()) {
            OnBatchComplete.Invoke(ownerId, targets, deltaSec);
        }
        // Counts are saved before clearing so the next Flush can detect transitions.
        previousTargetCount = TargetCount();
        targets.Clear();
        previousFriendlyCount = friendlyCount;
        friendlyCount = 0;
    }

    private bool GainedTargets() {
        return previousTargetCount == 0 && TargetCount() > 0;
    }
    private bool IsOtherGroup(int group) {
        return group != ownerId;
    }
    private bool HasFriendlies() {
        return friendlyCount > 0;
    }
    private bool LostTargets() {
        return TargetCount() == 0 && previousTargetCount > 0;
    }
    private bool LostFriendlies() {
        return friendlyCount == 0 && previousFriendlyCount > 0;
    }
    private bool HasTargets() {
        return TargetCount() > 0;
    }
    private bool GainedFriendlies() {
        return previousFriendlyCount == 0 && friendlyCount > 0;
    }
}
