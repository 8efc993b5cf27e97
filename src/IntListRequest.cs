/*
 * Service request for a list of int ids, sent as operation 118 with no parameters. The first
 * server answer is cached in GlobalState.CachedIdList, and once the cache is set Execute answers
 * from it without sending anything. Every result is a new copy of the cached list.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;

sealed class IntListRequest : CompletableOperation<List<int>>, IdListRequest, IServiceRequest, IAnswerOnComplete<List<int>>
{
    public IntListRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458807767), 3) { }

    protected override List<int> ParseResponse(OperationResponse response)
    {
        // Parameter 138 must hold an int[]; any other type makes the cast throw.
        List<int> ids = new List<int>((int[])response.Parameters[138]);

        // Cache the ids so later requests can answer without a round trip.
        GlobalState.CachedIdList = ids;

        // Return the data.
        return PostAnswerAssembly();
    }

    protected override byte GetOperationCode() => 118;

    public override void Execute()
    {
        // Finish runs on the cached path even when no answer or success callback is set.
        if (ContainsAnswerData())
        {
            if (GetAnswer() != null && GetAnswer().succeed != null)
                GetAnswer().succeed.Invoke(PostAnswerAssembly());
            Finish();
        }
        else
            base.Execute();
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    bool ContainsAnswerData() => GlobalState.CachedIdList != null;

    List<int> PostAnswerAssembly() => new List<int>(GlobalState.CachedIdList);
}
