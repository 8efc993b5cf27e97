/*
 * Photon operation request that sends the local player's ID to the server as a game-exit report
 * and ignores the response.
 */
using Svelto.ServiceLayer;

using ExitGames.Client.Photon;
using Svelto.IoC;
using System.Collections.Generic;

internal sealed class IntOperationRequest2 : QuitOnErrorCommand, IPhotonRequest8
{
    /// <summary>
    /// Stays -1 until Inject sets it, so a request built before that carries -1.
    /// </summary>
    int localPlayerID = -1;

    public IntOperationRequest2() : base("ReportGameExit", StringLookup.Lookup(1458805904), 0)
    {
    }

    public void Inject(int parameter)
    {
        localPlayerID = parameter;
    }

    protected override byte GetOperationCode()
    {
    	return 69;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest returnValue = new OperationRequest();
        returnValue.Parameters = new Dictionary<byte, object>();
        // The player ID goes under parameter key 43, next to the operation code from
        // GetOperationCode.
        returnValue.Parameters[43] = localPlayerID;
        returnValue.OperationCode = GetOperationCode();
        return returnValue;
    }

    public override void HandleResponse(OperationResponse response)
    {
    }
}
