/*
 * Sends a Photon operation with code 125 and an empty parameter dictionary. The base command
 * receives two looked-up strings and 0. FailWith only forwards to the base handling.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

using System;
using System.Collections.Generic;

sealed class CustomOperationRequest : QuitOnErrorCommand, IPhotonOperation, IServiceRequest, IAnswerOnComplete
{
    public CustomOperationRequest() : base(
        StringLookup.Lookup(1458756945),
        StringLookup.Lookup(1458813538), 0)
    {

    }

    protected override byte GetOperationCode()
    {
        return 125;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        var result =
            new OperationRequest {
                Parameters =
                    new
                        Dictionary<byte, object>(),
                OperationCode =
                    GetOperationCode()
            };
        return result;
    }

    protected override void FailWith(Exception e)
    {
        base.FailWith(e);
    }
}
