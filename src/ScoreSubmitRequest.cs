/*
 * Sends one integer to the server as operation 100. Inject stores its argument as the score. It
 * must run before CreateOperationRequest, because the request reads the field at that point;
 * without Inject the default 0 is sent. The base constructor gets two looked-up strings and 0.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using ProtoBuf;
using Simulation;
using Svelto.Context;
using Svelto.ECS;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class ScoreSubmitRequest : QuitOnErrorCommand, UnfeaturedItemState, IServiceRequest<int>, IAnswerOnComplete, IServiceRequest
{
    private int score;
    public ScoreSubmitRequest() : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458804637), 0) {
    }

    protected override byte GetOperationCode() {
        return 100;
    }
    public void Inject(int id) {
        score = id;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest() {
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new System.Collections.Generic.Dictionary<System.Byte, System.Object>();
        // The score is sent under parameter key 94 of operation 100, and the server must read the
        // same numbers.
        request.Parameters[(byte)94] = score;
        request.OperationCode = GetOperationCode();
        return request;
    }
}
