/*
 * Sends a Photon leave-room operation and takes no action on its response.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class LeaveRoomRequest : QuitOnErrorCommand, IPhotonRequest, IServiceRequest, IAnswerOnComplete
{
    public LeaveRoomRequest() : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458807185), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 109;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        // Parameters is an empty dictionary rather than null.
        return new OperationRequest
        {
            OperationCode = GetOperationCode(),
            Parameters = new Dictionary<byte, object>()
        };
    }

    /// <summary>
    /// The empty override replaces base handling, so nothing happens when a response arrives.
    /// </summary>
    public override void HandleResponse(OperationResponse response)
    {
    }
}
