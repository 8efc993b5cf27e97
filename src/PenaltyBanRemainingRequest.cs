/*
 * Gets the remaining penalty time from the server and caches it in GlobalState.Network, so later
 * calls can be answered locally. ParseResponse stores the duration, the flag and the moment the
 * reply arrived. Execute then either goes to the server, or subtracts the time since that moment
 * from the stored duration. __n8030955b610e81817b017aa5 clears the cache, so the next Execute
 * starts from a new QueryFilter.
 */
#pragma warning disable 169
#pragma warning disable 414
#pragma warning disable 108
#pragma warning disable 162
internal sealed class PenaltyBanRemainingRequest : ServiceRequestBase9<CooldownState>, RefreshRequest, Svelto.Tasks.ITask, Svelto.ServiceLayer.IServiceRequest, Svelto.ServiceLayer.IAnswerOnComplete<CooldownState>, Svelto.Tasks.IAbstractTask {
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private bool isDoneFlag;
    [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
    private float progress;
    private System.Action<bool> onComplete;


    public PenaltyBanRemainingRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808656), 3) {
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
    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode() {
        return 15;
    }
    public Svelto.Tasks.IAbstractTask OnComplete(System.Action<bool> action) {
        onComplete += action;
        return this;
    }
    public void __n8030955b610e81817b017aa5() {
        GlobalState.Network = null;
    }
    public override void Execute() {
        if (GlobalState.Network == null) {
            GlobalState.Network = new QueryFilter();
        }
        // A duration of TimeSpan.MaxValue always goes to the server.
        if (GlobalState.Network.Duration == System.TimeSpan.MaxValue) {
            base.Execute();
            return;
        }
        // After a positive-duration reply the deadline is the receive time, so this test is false
        // on later calls. After a zero-duration reply it is DateTime.MinValue, which is also
        // false.
        if (System.DateTime.UtcNow < GlobalState.Network.Deadline) {
            base.Execute();
            return;
        }
        // Local answer: a 30-minute duration received 10 minutes ago gives 20 minutes, and one
        // received 40 minutes ago gives zero. With no success handler set, nothing happens and the
        // task is not marked done.
        if (GetAnswer() != null && GetAnswer().succeed != null) {
            System.TimeSpan timeSpan = System.DateTime.UtcNow - GlobalState.Network.Deadline;
            if (timeSpan > GlobalState.Network.Duration) {
                GetAnswer().succeed(new CooldownState(default(System.TimeSpan), GlobalState.Network.Descending));
            } else {
                GetAnswer().succeed(new CooldownState(GlobalState.Network.Duration - timeSpan, GlobalState.Network.Descending));
            }
            SetIsDone(true);
            SetProgress(1f);
            if (onComplete != null) {
                onComplete(true);
            }
        }
    }


    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        return new ExitGames.Client.Photon.OperationRequest() {
                Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = GetOperationCode()
 };
    }


    /// <summary>
    /// Relies on GlobalState.Network being non-null, which Execute ensures. Example: days 1, hours
    /// 2, minutes 0 and seconds 0 give a duration of 26 hours.
    /// </summary>
    protected override CooldownState ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        int days = (int)response.Parameters[8];
        int hours = (int)response.Parameters[13];
        int minutes = (int)response.Parameters[14];
        int seconds = (int)response.Parameters[15];
        bool flag = (bool)response.Parameters[150];
        GlobalState.Network.Descending = flag;
        System.TimeSpan timeSpan = new System.TimeSpan(days, hours, minutes, seconds);
        GlobalState.Network.Duration = timeSpan;
        // A zero or negative total sets the deadline to DateTime.MinValue, so later local answers
        // report zero remaining.
        if (timeSpan.TotalSeconds > 0.0) {
            GlobalState.Network.Deadline = System.DateTime.UtcNow;
        } else {
            GlobalState.Network.Deadline = System.DateTime.MinValue;
        }
        SetIsDone(true);
        SetProgress(1f);
        if (onComplete != null) {
            onComplete(true);
        }
        return new CooldownState(timeSpan, flag);
    }
}
