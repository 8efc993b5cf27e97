using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

/// <summary>
/// Loads whether the server asks the player to review the game, and for which revision of the
/// client settings (BalanceRequest's). No web services code names this operation: it takes 165, the
/// first after theirs, and the answer holds the flag under key 165 and the revision under key 166;
/// an absent key is no request.
/// </summary>
internal sealed class LoadReviewStatusRequest : RequestBase2<ReviewStatusData>, ReviewStatusRequest
{
    public LoadReviewStatusRequest() : base(StringLookup.Lookup(1458746903), "LoadReviewStatus", 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 165;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override ReviewStatusData ParseResponse(OperationResponse response)
    {
        object requested, revision;
        response.Parameters.TryGetValue(165, out requested);
        response.Parameters.TryGetValue(166, out revision);
        return new ReviewStatusData { ReviewRequested = requested != null && (bool)requested, Revision = Convert.ToInt64(revision) };
    }
}
