/*
 * Photon operation that sends code 153 with no parameters and returns the JoinResult found under
 * response key 168; response caching comes from CachedOperation.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlatoonRequest : CachedOperation<JoinResult>, BattleRequest, IServiceRequest, IAnswerOnComplete<JoinResult>
{
    public PlatoonRequest() : base(StringLookup.Lookup(1458716397), StringLookup.Lookup(1458805353), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 153;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object>();
        return request;
    }

    protected override JoinResult ParseResponse(OperationResponse response)
    {
        return (JoinResult)response[168];
    }

    /// <summary>
    /// Reachable only through BattleRequest, and delegates to the base's ClearCachedResponse.
    /// </summary>
    void BattleRequest.ClearCache()
    {
        ClearCachedResponse();
    }
}
