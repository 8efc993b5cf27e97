/*
 * Sends the tutorial-rewards operation with no parameters and reports success as a bool. isDone,
 * exposed for the ITask it implements, turns true once the request ends, whether the server
 * answered or the request failed.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

/// <summary>
/// Applies the rewards of the finished tutorial; answers whether the server took it.
/// </summary>
internal sealed class ApplyTutorialRewardsRequest : ServiceRequestBase9<bool>, UnlockRequest, Svelto.Tasks.ITask
{
    bool done;

    public ApplyTutorialRewardsRequest() : base(StringLookup.Lookup(1458746903), Services.Web.Photon.WebServicesOperationCode.ApplyTutorialRewards.ToString(), 3)
    {
    }

    public bool isDone
    {
        get { return done; }
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.ApplyTutorialRewards;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override bool ParseResponse(OperationResponse response)
    {
        done = true;
        // Only a zero return code counts as success; any other code still finishes the request,
        // with false.
        return response.ReturnCode == 0;
    }

    protected override void FailWith(Exception exception)
    {
        done = true;
        base.FailWith(exception);
    }
}
