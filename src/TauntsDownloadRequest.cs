/*
 * Fetches taunt data with Photon operation 164, sending no parameters, and turns the reply into
 * TauntsDeserialisedData through the cached-operation base. The constructor sets a do-nothing
 * alternative behaviour for server errors, and isDone becomes true only once a reply has been
 * parsed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class TauntsDownloadRequest : CachedOperation<TauntsDeserialisedData>, ICompletable2, IServiceRequest, IAnswerOnComplete<TauntsDeserialisedData>, ITask
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool isComplete;
    private static Action ignoreErrorBehaviour;

    public TauntsDownloadRequest()
        : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458808377), 3)
    {
        Action action;
        if (TauntsDownloadRequest.ignoreErrorBehaviour == null)
        {
            TauntsDownloadRequest.ignoreErrorBehaviour = new Action(TauntsDownloadRequest.IgnoreError);
        }
        action = TauntsDownloadRequest.ignoreErrorBehaviour;
        // Registers IgnoreError, which does nothing, as the alternative server-error behaviour.
        // Only ParseResponse sets isDone.
        this.ServerErrorState.SetAlternativeBehaviour(action, StringLookup.Lookup(1458747609));
        return;
    }

    public bool isDone
    {
        get
        {
            return this.isComplete;
        }
    }

    private void SetDone(bool done)
    {
        this.isComplete = done;
        return;
    }

    private static void IgnoreError()
    {
        return;
    }

    /// <summary>
    /// Forwards to the base ClearCachedResponse and leaves isDone unchanged.
    /// </summary>
    void ICompletable2.ClearCache()
    {
        this.ClearCachedResponse();
        return;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.OperationCode = this.GetOperationCode();
        operationRequest.Parameters = new Dictionary<byte, object>();
        return operationRequest;
    }

    protected override TauntsDeserialisedData ParseResponse(OperationResponse response)
    {
        TauntsDeserialisedData tauntsDeserialisedDatum;
        // Parameter 195 must hold a string-keyed dictionary containing another one under the
        // looked-up key. A missing key or a wrong type throws before SetDone, so isDone stays
        // false.
        Dictionary<string, object> item = (Dictionary<string, object>)response.Parameters[195];
        Dictionary<string, object> item1 = (Dictionary<string, object>)item[StringLookup.Lookup(1458808359)];
        tauntsDeserialisedDatum = new TauntsDeserialisedData(item1);
        this.SetDone(true);
        return tauntsDeserialisedDatum;
    }

    protected override byte GetOperationCode()
    {
        return 164;
    }
}
