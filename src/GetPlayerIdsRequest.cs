/*
 * Requests player IDs through a Photon operation and turns the response into an array of unsigned
 * IDs.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class GetPlayerIdsRequest : ServiceRequestBase9<uint[]>, BattleIdsServiceRequest, IServiceRequest, IAnswerOnComplete<uint[]>
{
    public GetPlayerIdsRequest() : base(StringLookup.Lookup(1458746903), StringLookup.Lookup(1458811801), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        // The operation request carries only this code and sets no parameters.
        return 83;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            OperationCode = GetOperationCode()
        };
    }

    protected override uint[] ParseResponse(OperationResponse response)
    {
        // Convert.ToUInt32 accepts any convertible value under key 8 and throws on negative or
        // out-of-range values; for example a value of 42 yields the array holding 42u.
        uint playerId = Convert.ToUInt32(response.Parameters[8]);
        return new uint[] { playerId };
    }
}
