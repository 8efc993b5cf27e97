/*
 * A service request for a long timestamp, cached in GlobalState.LastTimestamp, where 0 means
 * nothing is cached. Execute asks the server when the cache is empty or when Inject(true) forced a
 * refresh. Otherwise it reports completion and hands the cached value to the success callback. A
 * parsed reply updates the cache. Success and failure both go through SendCompletedEvent, which
 * marks the task done and notifies the OnComplete listeners with true.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using Svelto.Tasks;

internal sealed class GetLastTimestampTask : ServiceRequestBase9<long>, FallbackImageDefinitionsRequest, ITask, Svelto.ServiceLayer.IServiceRequest<bool>
{
	public GetLastTimestampTask() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458811649), 0) { }

	protected override byte GetOperationCode() { return 66; }

	public bool isDone { get { return this.m_IsDone; } private set { this.m_IsDone = value; } }

	public float GetProgress() { return this.m_Progress; }

	void SetProgress(float value) { this.m_Progress = value; }

	/// <summary>
	/// This must be called before Execute to take effect; true bypasses the cache.
	/// </summary>
	public void Inject(bool forceCachedGameState) { this.m_ForceCachedGameState = forceCachedGameState; }

	public IAbstractTask OnComplete(Action<bool> onComplete)
	{
		this.m_OnCompleteListeners += onComplete;
		return this;
	}

	public override void Execute()
    {
        if (this.m_ForceCachedGameState || GlobalState.LastTimestamp == 0)
        {
            base.Execute();
            return;
        }
        // On the cached path, listeners are notified before the success callback receives the
        // value.
        this.SendCompletedEvent();
        if(GetAnswer() != null && GetAnswer().succeed != null)
        {
            GetAnswer().succeed.Invoke(GlobalState.LastTimestamp);
        }
    }

	protected override void FailWith(Exception exception)
	{
        // Listeners are told the task finished, with true, before the failure is passed on to the
        // base class.
        this.SendCompletedEvent();
        base.FailWith(exception);
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>()
			{
			},
			OperationCode = GetOperationCode()
		};
	}

	protected override long ParseResponse(OperationResponse _response)
	{
		long _cachedUserOnlineTimestamp = System.Convert.ToInt64(_response.Parameters[(byte)74]);
		// A reply of 0 is stored, but Execute's test still treats the cache as empty, so the next
		// call asks the server again.
		GlobalState.LastTimestamp = _cachedUserOnlineTimestamp;
		this.SendCompletedEvent();
		return GlobalState.LastTimestamp;
	}

	void SendCompletedEvent()
	{
        this.isDone = true;
        this.SetProgress(1f);
        if (this.m_OnCompleteListeners != null)
        {
            this.m_OnCompleteListeners.Invoke(true);
        }
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)] bool m_IsDone;
	[DebuggerBrowsable(DebuggerBrowsableState.Never)] float m_Progress;
    Action<bool> m_OnCompleteListeners;
    bool m_ForceCachedGameState;
}
