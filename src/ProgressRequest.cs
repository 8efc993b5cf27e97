/*
 * Service request that yields a TimedState timestamp. It answers from cached globals when it can,
 * and otherwise builds an operation request with code 5 and no parameters. Execute checks
 * GlobalState.ReconnectDelay first, then a room-properties entry, and falls back to base.Execute
 * only when neither is set. ParseResponse stores both the server's property table and the
 * timestamp in GlobalState, so later calls hit the cache. ClearCache empties both globals so the
 * next Execute goes past the shortcuts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ProgressRequest : ServiceRequestBase9<TimedState>, GetCombatGainsRequest, ITask, IServiceRequest, IAnswerOnComplete<TimedState>, IAbstractTask
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool done;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private float progress;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private Action<bool> onComplete;

    public ProgressRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807826), 3)
    {
    }

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    public float GetProgress()
    {
        return this.progress;
    }

    private void SetProgress(float value)
    {
        this.progress = value;
    }

    private void AddCompleteListener(Action<bool> listener)
    {
        Action<bool> action = this.onComplete;
        Action<bool> action2;
        do
        {
            action2 = action;
            // Lock-free add: retries the compare-exchange until no other thread has changed the
            // field between the read and the swap.
            action = Interlocked.CompareExchange<Action<bool>>(ref this.onComplete, (Action<bool>)Delegate.Combine(action2, listener), action);
        }
        while (action != action2);
    }

    public IAbstractTask OnComplete(Action<bool> listener)
    {
        AddCompleteListener(listener);
        return this;
    }

    protected override byte GetOperationCode()
    {
        return 5;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest result = new OperationRequest();
        result.Parameters = new Dictionary<byte, object>();
        result.OperationCode = this.GetOperationCode();
        return result;
    }

    public override void Execute()
    {
        // A cached timestamp completes the request at once with progress 1 and makes no network
        // call.
        if (GlobalState.ReconnectDelay != null)
        {
            TimedState parameters = new TimedState();
            parameters.timeStamp = GlobalState.ReconnectDelay.Value;
            this.SetDone(true);
            this.SetProgress(1f);
            // Both the answer and its succeed callback are optional, so each is null-checked
            // before use.
            if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
            {
                this.GetAnswer().succeed(parameters);
            }
            if (this.onComplete != null)
            {
                this.onComplete(true);
            }
            return;
        }
        if (GlobalState.RoomProperties != null && GlobalState.RoomProperties.ContainsKey(StringLookup.Lookup(1458807930)))
        {
            TimedState parameters2 = new TimedState();
            // The timestamp sits in a nested table: the entry's Hashtable is indexed by a second
            // key, and the value is converted through double to float.
            parameters2.timeStamp = (float)Convert.ToDouble(GlobalState.RoomProperties[StringLookup.Lookup(1458807930)][StringLookup.Lookup(1458807915)]);
            this.SetDone(true);
            this.SetProgress(1f);
            if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
            {
                this.GetAnswer().succeed(parameters2);
            }
            if (this.onComplete != null)
            {
                this.onComplete(true);
            }
            return;
        }
        base.Execute();
    }

    public void ClearCache()
    {
        GlobalState.RoomProperties = null;
        GlobalState.ReconnectDelay = null;
    }

    protected override TimedState ParseResponse(OperationResponse response)
    {
        // Parameters[1] is cast to a string-keyed table of Hashtables; a missing key or a value of
        // another type throws.
        TimedState parsed = this.ReadTimedState((Dictionary<string, Hashtable>)response.Parameters[1]);
        GlobalState.RoomProperties = (Dictionary<string, Hashtable>)response.Parameters[1];
        // Caching here sends the next Execute down the first shortcut branch, even when the table
        // lacked the entry and the timestamp is 0.
        GlobalState.ReconnectDelay = parsed.timeStamp;
        TimedState result = new TimedState();
        result.timeStamp = GlobalState.ReconnectDelay.Value;
        this.SetDone(true);
        this.SetProgress(1f);
        // Unlike the cached branches, this path does not call succeed itself; the result is
        // returned to the caller.
        if (this.onComplete != null)
        {
            this.onComplete(true);
        }
        return result;
    }

    private TimedState ReadTimedState(Dictionary<string, Hashtable> properties)
    {
        TimedState state = new TimedState();
        // Without the entry, the returned timestamp keeps its default of 0.
        if (properties.ContainsKey(StringLookup.Lookup(1458807930)))
        {
            state.timeStamp = (float)Convert.ToDouble(properties[StringLookup.Lookup(1458807930)][StringLookup.Lookup(1458807915)]);
        }
        return state;
    }
}
