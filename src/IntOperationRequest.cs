/*
 * A service request that sends one injected integer to the server as a Photon operation with code
 * 99. Inject must be called before CreateOperationRequest.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using System.Collections.Generic;

internal sealed class IntOperationRequest : QuitOnErrorCommand, OperationRequestMarker, IServiceRequest<int>, IAnswerOnComplete, IServiceRequest
{
    private int value;

    public IntOperationRequest() : base(StringLookup.Lookup(1458756945),
            StringLookup.Lookup(1458804637), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 99;
    }

    public void Inject(int dependency)
    {
        this.value = dependency;
    }

    protected override OperationRequest CreateOperationRequest()
    {
        OperationRequest operationRequest = new OperationRequest();
        operationRequest.Parameters = new Dictionary<byte, object>();
        // Parameter 94 carries the value, which stays 0 if Inject was never called.
        operationRequest.Parameters[94] = this.value;
        // The code is read from GetOperationCode, so both places report 99.
        operationRequest.OperationCode = this.GetOperationCode();
        return operationRequest;
    }
}
