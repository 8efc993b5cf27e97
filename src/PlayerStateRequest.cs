using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ExitGames.Client.Photon;
using Svelto.IoC;
using UnityEngine;

/// <summary>
/// Sends operation 45 carrying the player's identifier, state and mode. The data comes from Inject,
/// which must run before the request is created.
/// </summary>
internal sealed class PlayerStateRequest : QuitOnErrorCommand, IOperationRequest2, Svelto.ServiceLayer.IServiceRequest<PlayerStateData>, Svelto.ServiceLayer.IAnswerOnComplete, Svelto.ServiceLayer.IServiceRequest
{
    private PlayerStateData _state;

    public PlayerStateRequest()
        : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458814418), 0)
    {
    }

    protected override byte GetOperationCode()
    {
    	return 45;
    }

    public void Inject(PlayerStateData state)
    {
        _state = state;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest request = new OperationRequest();
        request.Parameters = new Dictionary<byte, object>();
        // The identifier is sent as a string, and the state and mode enums as Int32. The server
        // side must read the same parameter keys and types.
        request.Parameters[54] = _state.Identifier.ToString();
        request.Parameters[55] = Convert.ToInt32(_state.State);
        request.Parameters[45] = Convert.ToInt32(_state.Mode);
        request.OperationCode = GetOperationCode();
        return request;
    }
}
