using System;
using UnityEngine;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.DataStructures;
using RCNetwork;
using RCNetwork.Events;
using RCNetwork.MatchMaking;


/// <summary>
/// Requests the player's count of uploaded robots and its limit with operation code 95.
/// </summary>
internal sealed class SessionIdsOperation : ServiceRequestBase9<SessionIds>, ISessionIdsRequest
{
    public SessionIdsOperation()
        : base(StringLookup.Lookup(1458756945), StringLookup.Lookup(1458804637), 0)
    {

    }

    protected override ExitGames.Client.Photon.OperationRequest CreateOperationRequest()
    {
        OperationRequest request;

        request = new OperationRequest();

        request.OperationCode = GetOperationCode();

        return request;
    }

    protected override SessionIds ParseResponse(OperationResponse response)
    {
        SessionIds result;
        Hashtable parameters;

        // The counts are read from a Hashtable under parameter key 100; a missing key throws, and a
        // value of another type leaves parameters null and throws on the next line.
        parameters = response.Parameters[(Byte)100] as Hashtable;

        // Convert.ToUInt32 throws if a value is negative or larger than uint allows.
        result = new SessionIds(Convert.ToUInt32(parameters[StringLookup.Lookup(1458811018)]), Convert.ToUInt32(parameters[StringLookup.Lookup(1458811120)]));

        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override Byte GetOperationCode()
    {
        return 95;
    }
}
